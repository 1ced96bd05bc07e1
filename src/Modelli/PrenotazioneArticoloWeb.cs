/*
 * Holds one booked item line: optional ids, product code and names, nullable quantity and prices,
 * merchant, image, state and notes, plus variant lines of the same type. The price helpers pass
 * the nullable prices to Funzioni.formattaPrezzo and treat a missing price as zero.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuaveVan
{
    using System;

    public class PrenotazioneArticoloWeb : Base
    {
        public int IdPrenotazioneWeb { get; set; }

        public int? IdArticolo { get; set; }

        public int? IdPrenotazioneArticoloWeb { get; set; }

        public int? IdArticoloCategoria { get; set; }

        public int? IdPrenotazioneArticoloWebTipo { get; set; }

        public string CodiceProdotto { get; set; }

        public string Nome { get; set; }

        public string NomeBreve { get; set; }

        public decimal? Quantita { get; set; }

        public decimal? Prezzo { get; set; }

        public decimal? PrezzoOfferta { get; set; }

        public int? IdEsercente { get; set; }

        public string Immagine { get; set; }

        public string NomeNegozio { get; set; }

        public string Stato { get; set; }

        public string Note { get; set; }

        #region metodi

        /// <summary>
        /// Prezzo da vendita da pagare
        /// </summary>
        public string prendiPrezzoIvatoFormattato()
        {
            // A null Prezzo is formatted as 0 through GetValueOrDefault.
            return Funzioni.formattaPrezzo(this.Prezzo.GetValueOrDefault());
        }

        public string prendiPrezzoOffertaIvatoFormattato()
        {
            return Funzioni.formattaPrezzo(this.PrezzoOfferta.GetValueOrDefault());
        }

        /// <summary>
        /// This is true only when both prices are set and the offer is lower. For example, Prezzo
        /// 10 and PrezzoOfferta 8 give true. A null PrezzoOfferta gives false, even though its
        /// default of 0 is lower.
        /// </summary>
        public Boolean isOffertaPrezzo()
        {
            return (this.Prezzo.GetValueOrDefault() > this.PrezzoOfferta.GetValueOrDefault() &&
            this.Prezzo != null &&
            this.PrezzoOfferta != null);
        }

        #endregion
        /// <summary>
        /// Variants use this same type, so a line can hold further nested lines.
        /// </summary>
        public List<PrenotazioneArticoloWeb> Varianti { get; set; }
    }
}
