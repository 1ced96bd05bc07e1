/*
 * Groups many data shapes: booking types, payment modes, order totals, promotions, availability
 * slots, relative-profile settings, contacts and genders. Two classes pair a private constructor
 * with an overridden resource name, handing the JSON file name to the generic configuration base
 * class. Everything else is plain data with get/set properties. Nullable dates and ids mark values
 * that may be absent, while non-nullable numbers default to zero.
 */
using System;
using System.Collections.Generic;
using QuaveVan;

namespace QuaveVan
{
    public class PrenotazioneTipo
    {
        public int id { get; set; }
        public String codice { get; set; }
        public String nome { get; set; }
        public bool DataObbligatoria { get; set; }
    }

	public class ModalitaPagamentoPrenotazioni
	{
		public string id { get; set; }
		public string nome { get; set; }
	}

	/// <summary>
	/// Order summary amounts. Nothing here computes Totale, TotaleOrdine or TotaleDaPagare from the
	/// other fields, so the values are only as consistent as whatever fills them.
	/// </summary>
	public class OdinePrenotazioneWeb
	{
		public decimal PuntiUtilizzabili { get; set; }
		public decimal WalletUtilizzabile { get; set; }
		public decimal MonetaComplementareUtilizzabile { get; set; }
		/// <summary>
		/// Null until assigned, since the class has no constructor creating the list.
		/// </summary>
		public List<CashBackEsercente> CashBackEsercenti { get; set; }
		public decimal Spedizione { get; set; }
		public decimal Totale { get; set; }
		public decimal TotaleOrdine { get; set; }
		public decimal TotaleDaPagare { get; set; }
	}

    /// <summary>
    /// Passes itself as the second type argument to the configuration base, alongside PromozioneCon
    /// as the settings shape.
    /// </summary>
    public class PromozioneData : ConfigurazioneBase<PromozioneCon, PromozioneData>
    {
        /// <summary>
        /// Private, so no code outside this class can create an instance with new.
        /// </summary>
        private PromozioneData()
        {
        }
        /// <summary>
        /// Supplies the JSON resource name the base class works from; renaming it here changes
        /// which file backs the promotion settings.
        /// </summary>
        protected override String GetResourceName()
        {
            return "Promozione.json";
        }
    }

    public class PromozioneCon
    {
        public int GiorniVisibilita { get; set; }
    }

    public class Promozione
    {
        public int id { get; set; }
        public String Nome { get; set; }
        public String Descrizione { get; set; }
        public String Note { get; set; }
        public String Codice { get; set; }
        public String CodiceABarre { get; set; }
        public Decimal Importo { get; set; }
        /// <summary>
        /// Nullable, so a promotion may have no start or end date. Code comparing dates must handle
        /// null first.
        /// </summary>
        public DateTime? DataInizio { get; set; }
        public DateTime? DataFine { get; set; }
        public Boolean Attiva { get; set; }
        public String Immagine { get; set; }
        public int Utilizzati { get; set; }
        public int UtilizzatiParziale { get; set; }
        public int Rimanenti { get; set; }
        public int NumeroUtilizzi { get; set; }
        public int Totali { get; set; }
        /// <summary>
        /// Null unless populated; items inherit everything from Articolo and add a quantity.
        /// </summary>
        public List<PromozioneArticolo> Articoli { get; set; }
        public int IdEsercente { get; set; }
        public String NomeNegozio { get; set; }
    }

    public class PromozioneArticolo : Articolo
    {
        public int Quantita { get; set; }
    }


    public class PrenotazioneDisponibilita
    {
        public string GiornoSettimana { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Null until assigned; each slot carries only a single date and time.
        /// </summary>
        public List<SlotPrenotazioneDisponibilita> Slot { get; set; }
    }

    public class SlotPrenotazioneDisponibilita
    {
        public System.DateTime DataOra { get; set; }
    }


    /// <summary>
    /// Same pattern as PromozioneData, here with ParenteConfigurazione as the settings type.
    /// </summary>
    public class ParenteData : ConfigurazioneBase<ParenteConfigurazione, ParenteData>
    {
        private ParenteData()
        {
        }
        /// <summary>
        /// Names the JSON resource that backs the relative-profile settings.
        /// </summary>
        protected override String GetResourceName()
        {
            return "Parente.json";
        }
    }

    /// <summary>
    /// Flag pairs for profile fields: the first of each pair is named after the field, the second
    /// prefixed Obbligatorio. All flags default to false when absent.
    /// </summary>
    public class ParenteConfigurazione
    {
        public Boolean Legame { get; set; }
        public Boolean ObbligatorioLegame { get; set; }

        public Boolean Nome { get; set; }
        public Boolean ObbligatorioNome { get; set; }

        public Boolean Cognome { get; set; }
        public Boolean ObbligatorioCognome { get; set; }


        public Boolean Password { get; set; }
        public Boolean PasswordCognome { get; set; }


        public Boolean Email { get; set; }
        public Boolean ObbligatorioEmail { get; set; }

        public Boolean Ragione { get; set; }
        public Boolean ObbligatorioRagione { get; set; }

        public Boolean Genere { get; set; }
        public Boolean ObbligatorioGenere { get; set; }

        public Boolean Nascita { get; set; }
        public Boolean ObbligatorioNascita { get; set; }

        public Boolean CAP { get; set; }
        public Boolean ObbligatorioCAP { get; set; }

        public Boolean Telefono { get; set; }
        public Boolean ObbligatorioTelefono { get; set; }

        public Boolean Cellulare { get; set; }
        public Boolean ObbligatorioCellulare { get; set; }

        public Boolean Fax { get; set; }
        public Boolean ObbligatorioFax { get; set; }

        public Boolean PI { get; set; }
        public Boolean ObbligatorioPI { get; set; }

        public Boolean Web { get; set; }
        public Boolean ObbligatorioWeb { get; set; }

        public Boolean CodiceSponsor { get; set; }
        public Boolean ObbligatorioCodiceSponsor { get; set; }

        public Boolean Nazione { get; set; }
        public Boolean ObbligatorioNazione { get; set; }

        public Boolean Indirizzo { get; set; }
        public Boolean ObbligatorioIndirizzo { get; set; }

        public Boolean Username { get; set; }
        public Boolean ObbligatorioUsername { get; set; }

        public Boolean CodiceFiscale { get; set; }
        public Boolean ObbligatorioCodiceFiscale { get; set; }
    }




    /// <summary>
    /// Extends Cliente, adding its own id plus contact-type and gender names and codes.
    /// </summary>
    public class Recapito : Cliente
    {
        public int id { get; set; }
        public int IdTipoRecapito { get; set; }
        public String TipoRecapitoNome { get; set; }
        public String GenereNome { get; set; }
        public String GenereCodice { get; set; }
    }

    public class RecapitoTipo
    {
        public int id { get; set; }
        public String Codice { get; set; }
        public String Nome { get; set; }
    }

    public class Genere
    {
        public int id { get; set; }
        public String Codice { get; set; }
        public String Nome { get; set; }
    }
}
