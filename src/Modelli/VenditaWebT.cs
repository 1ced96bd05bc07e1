/*
 * Models web sales as exchanged in JSON. The sale header carries billing, delivery, state, payment
 * and total fields, and is followed by its item lines and several lookup records (sale, item and
 * payment states, payment methods, booking types and purchase causals). Unlike the booking model,
 * only DataCreazione goes through DataConverter. Item prices are not nullable, so the price
 * helpers format them directly and compare them without null checks.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuaveVan
{
    #region Classe VenditaWeb

    public class VenditaWeb : Base
    {
        /// <summary>
        /// Billing data is a public field rather than a property; Newtonsoft.Json serializes public
        /// fields by default, so it still travels with the sale.
        /// </summary>
        public DatiFatturazione DatiFatturazione;
        public int IdCliente { get; set; }

        public string ChiaveTransazione { get; set; }

        public decimal ImportoPagato { get; set; }

        public string CodiceValuta { get; set; }

        public string NomeDestinatario { get; set; }

        public string RecapitoTelefonico { get; set; }

        public string Indirizzo { get; set; }

        public string CAP { get; set; }

        /// <summary>
        /// IdComune is a plain int here, unlike the nullable one on PrenotazioneWeb, so it reads 0
        /// when unset.
        /// </summary>
        public int IdComune { get; set; }

        public string ComuneEstero { get; set; }

        public int? IdVenditaWebStato { get; set; }

        public int? IdPagamentoWebStato { get; set; }

        /// <summary>
        /// The nullable dates below use the default JSON date handling instead of DataConverter.
        /// </summary>
        [JsonConverter(typeof(DataConverter))]
		public DateTime DataCreazione { get; set; }

        public DateTime? DataAnnullamento { get; set; }

        public DateTime? DataRichiestaAnnullamento { get; set; }

        public DateTime? DataPagamento { get; set; }

        public DateTime? DataSpedizione { get; set; }

        public DateTime? DataChiusura { get; set; }

        public string NoteGestore { get; set; }

        public string NoteCliente { get; set; }

        public string NotePagamento { get; set; }

        public string Origine { get; set; }

        public int IdPagamentoModalita { get; set; }

        public decimal MonetaComplementareUtilizzata { get; set; }

        public decimal WalletUtilizzati { get; set; }

        /// <summary>
        /// Sale state and payment state each arrive as both a code and a display name.
        /// </summary>
        public string StatoVenditaCodice { get; set; }

        public string StatoVendita { get; set; }

        public string StatoPagamentoCodice { get; set; }

        public string StatoPagamentoNome { get; set; }

        /// <summary>
        /// The item lines of this sale, each pointing back through IdVenditaWeb.
        /// </summary>
        public List<VenditaWebArticolo> Articoli { get; set; }

        public string ComuneNome { get; set; }

        public decimal TotaleArticoli { get; set; }

        public decimal TotaleSpedizione { get; set; }

        public decimal Totale { get; set; }

        public bool CopiaDatiSpedizione { get; set; }
    }

    #endregion

    #region Classe VenditaWebArticolo

    public class VenditaWebArticolo : Base
    {
        public int? ng_id_prodotto { get; set; }

		public int IdVenditaWeb { get; set; }

		public int IdArticolo { get; set; }

        public int? IdVenditaWebArticoloStato { get; set; }

        public string Nome { get; set; }

        public decimal AliquotaIVA { get; set; }

        public string CodiceIVA { get; set; }

        public decimal Quantita { get; set; }

        public decimal Prezzo { get; set; }

        public decimal PrezzoOfferta { get; set; }

        public decimal CostoSpedizione { get; set; }

        public decimal Royalty { get; set; }

        public int? IdEsercente { get; set; }

        public int? IdCliente { get; set; }

        public string Immagine { get; set; }

        public string NomeNegozio { get; set; }

        public string Stato { get; set; }

        public decimal CashBackUsati { get; set; }

        #region metodi

        /// <summary>
        /// Prezzo da vendita iva compresa
        /// </summary>
        public string prendiPrezzoIvatoFormattato()
        {
            // Prezzo is not nullable here, so it goes straight to the formatter with no default.
            return Funzioni.formattaPrezzo(this.Prezzo);
        }

        public string prendiPrezzoOffertaIvatoFormattato()
        {
            return Funzioni.formattaPrezzo(this.PrezzoOfferta);
        }

        /// <summary>
        /// For example, Prezzo 20 and PrezzoOfferta 15 give true, while equal prices give false.
        /// </summary>
        public Boolean isOffertaPrezzo()
        {
            return (this.Prezzo > this.PrezzoOfferta);
        }

        #endregion

        /// <summary>
        /// Customer feedback on the line, stored as a float score and a free-text comment.
        /// </summary>
        public float FeedbackVoto { get; set; }

        public string FeedbackCommento { get; set; }
    }

    #endregion

    #region Classe VenditaWebStato

    /// <summary>
    /// The lookup classes from here down share the same shape: a code, a name, a description and
    /// notes on top of Base.
    /// </summary>
    public class VenditaWebStato : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }

    #endregion
    
    #region Classe VenditaWebArticoloStato

    public class VenditaWebArticoloStato : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }


    #endregion

    #region Classe PagamentoWebStato

    public class PagamentoWebStato : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }

    #endregion

    #region Classe PagamentoModalita

    public class PagamentoModalita : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }
    #endregion

    #region Classe PrenotazioneWebTipo

    public class PrenotazioneWebTipo : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }

    #endregion

    /// <summary>
    /// A lighter lookup that carries only a code and a name.
    /// </summary>
    public class NetworkClienteAcquistoCausale : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }
    }
}
