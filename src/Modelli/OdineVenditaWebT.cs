using System.Collections.Generic;

namespace QuaveVan
{
    public class OdineVenditaWeb
    {
        public decimal WalletUtilizzabile { get; set; }

        public decimal MonetaComplementareUtilizzabile { get; set; }

        /// <summary>
        /// Totale cashback per ogni esercente
        /// dati:
        /// nomeesercente, idesercente, totale
        /// </summary>
        public List<CashBackEsercente> CashBackEsercenti{ get; set; }

        public decimal Spedizione{ get; set; }

        public decimal Totale{ get; set; }

        public decimal TotaleOrdine{ get; set; }

        public decimal TotaleDaPagare{get;set;}
    }

    public class CashBackEsercente{
        public int IdEsercente{get;set;}
        public string NomeEsercente{get;set;}
        public decimal CashBack{get;set;}
        public decimal CashBackContabile {get;set;}
    }

    public class VenditaWebOrdine
    {
        /// <summary>
        /// Vendita registrata da inviare
        /// </summary>
        public VenditaWeb Vendita{get;set;}

        /// <summary>
        /// IdUtente attuale, se diverso da vendita.IdCliente il vendita.IdCliente è quello del destinatario
        /// </summary>
        public int IdUtente{get;set;}

        /// <summary>
        /// Totale cashback per ogni esercente
        /// dati:
        /// nomeesercente, idesercente, totale
        /// </summary>
        public List<CashBackEsercente> CashBackEsercenti{ get; set; }

        public List<Acquisto> Carrello{get;set;}
    }

     public class PrenotazioneWebOrdine
    {
        /// <summary>
        /// Prenotazioni registrate da inviare
        /// </summary>
        public List<PrenotazioneWeb> Prenotazioni{get;set;}

        /// <summary>
        /// IdUtente attuale
        /// </summary>
        public int IdUtente{get;set;}


        /// <summary>
        /// Articoli prenotati da inviare
        /// </summary>
        public List<PrenotazioneArticoloWeb> Carrello{get;set;}

        /// <summary>
        /// Testata della prenotazione
        /// </summary>
        public PrenotazioneWeb Prenotazione{get;set;}

    }
}
