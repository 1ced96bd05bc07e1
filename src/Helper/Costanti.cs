/*
 * Gathers the strings a client needs to address the backend: query-string parameter names, option
 * values, dot-prefixed task names, reservation status labels and a page size. The address
 * properties are recomputed on every read from the BaseUrl and Digest of the ConfigCliente
 * configuration singleton, so nothing is cached here. BASE_URL ends its task value with a
 * composite-format {0} placeholder right after the word mobile, and a task constant can fill it.
 * The password and album addresses use {0} as the whole task value instead.
 */
namespace QuaveVan
{
    public static class Costanti
    {
        #region Indirizzi
        /// <summary>
        /// These are the names of the query-string parameters, which the address properties below
        /// join as name=value pairs separated by &amp;.
        /// </summary>
        public const string OPTION = "option";
        public const string TASK = "task";
        public const string FORMAT = "format";
        public const string DIGEST = "digest";

        /// <summary>
        /// These are values for the option parameter. The mobile, password and album values each
        /// have an address property below, while the sync value is only returned by GetSync.
        /// </summary>
        public const string OPTION_DATA_MOBILE = "com_dorberio";
        public const string OPTION_DATA_REC_PWD = "com_dorberiopassword";
        public const string OPTION_DATA_SP = "com_dorberioalbum";
        public const string OPTION_DATA_SYNC = "com_dorberiosync";
        /// <summary>
        /// MODEL_MOBILE sits directly before the {0} task placeholder in BASE_URL, with no
        /// separator between them.
        /// </summary>
        public const string MODEL_MOBILE = "mobile";
        public const string FORMAT_DATA_MOBILE = "json";
        public const string FORMATDATA = "json";

        /// <summary>
        /// Reads the configured base address on every call, so each address built below reflects
        /// whatever configuration object GetData returns at that moment.
        /// </summary>
        private static string BaseUrlConfigurato
        {
            get { return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl; }
        }

        /// <summary>
        /// Indirizzo dei task mobile: {0} e' il task
        /// </summary>
        public static string BASE_URL
        {
            // For a base B this gives B?option=com_dorberio&task=mobile{0}&format=json, and
            // string.Format with GET_VENDITE_MOBILE_TASK turns the task into mobile.getVendite.
            // Without a format call, the literal {0} stays in the address.
            get { return BaseUrlConfigurato + "?" + OPTION + "=" + OPTION_DATA_MOBILE + "&" + TASK + "=" + MODEL_MOBILE + "{0}&" + FORMAT + "=" + FORMAT_DATA_MOBILE; }
        }

        public static string BASE_URL_REC_PWD
        {
            // Here {0} is the whole task value with no mobile prefix, so RECUPERO_PASSWORD_REQUEST
            // gives task=richiesta.
            get { return BaseUrlConfigurato + "?" + OPTION + "=" + OPTION_DATA_REC_PWD + "&" + TASK + "={0}&" + FORMAT + "=" + FORMAT_DATA_MOBILE; }
        }

        public static string BASE_URL_SP
        {
            // Same shape as the password address, but under the album option value.
            get { return BaseUrlConfigurato + "?" + OPTION + "=" + OPTION_DATA_SP + "&" + TASK + "={0}&" + FORMAT + "=" + FORMAT_DATA_MOBILE; }
        }

        public static string DIGESTDATA
        {
            // DIGEST is the parameter name for this value, and neither one is added to the
            // addresses built above.
            get { return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().Digest; }
        }

        /// <summary>
        /// Returns only the sync option value, not a full address.
        /// </summary>
        public static string GetSync()
        {
            return OPTION_DATA_SYNC;
        }
        #endregion

        public const int PAGE_SIZE = 20;

        #region Chiamata generica (Execute)
        public const string CLIENTE = "cliente";
        public const string LOGIN = ".login";
        public const string GET_ALL_TASK = ".getAll";
        public const string GET_BY_FILTER_TASK = ".getByFilter";
        public const string UPDATES_TASK = ".updates";
        public const string COUNT_TASK = ".count";
        public const string GET_UPDATES_TASK = ".getUpdates";
        /// <summary>
        /// A raw JSON fragment, quotes included, matching how JsonConf's BinaryPath property
        /// serializes when it is true.
        /// </summary>
        public const string PATHDATA = "\"BinaryPath\":true";
        public const string PARAM_APP = "APP";
        #endregion

        #region Stati prenotazione
        /// <summary>
        /// The status labels are full readable texts, so a comparison with them depends on exact
        /// spelling, spaces and case.
        /// </summary>
        public const string PRENOTAZIONE_WEB_STATO_ATTESA_CONFERMA = "In attesa di conferma";
        public const string PRENOTAZIONE_WEB_STATO_CONFERMATA = "Confermata";
        public const string PRENOTAZIONE_WEB_STATO_ATTESA_ANNULLAMENTO = "In attesa di annullamento";
        public const string PRENOTAZIONE_WEB_STATO_ANNULLATA = "Annullata";
        #endregion

        #region Recupero password e album
        /// <summary>
        /// The password recovery values have no leading dot because BASE_URL_REC_PWD uses {0} as
        /// the whole task value; the album and gallery values do start with a dot.
        /// </summary>
        public const string RECUPERO_PASSWORD_REQUEST = "richiesta";
        public const string RECUPERO_PASSWORD_CONFIRM = "conferma";
        public const string RECUPERO_PASSWORD_COMPLETE = "completa";
        public const string GET_SP_ALBUM_MOBILE_TASK = ".album";
        public const string GET_SP_GALLERY_MOBILE_TASK = ".galleria";
        #endregion

        #region Task mobile
        public const string LOGIN_MOBILE_TASK = ".login";
        public const string REGISTER_UTENTE_MOBILE_TASK = ".registerUtente";
        public const string UPDATE_UTENTE_MOBILE_TASK = ".updateUtente";
        public const string GET_UTENTE_FROM_CODICE_MOBILE_TASK = ".getUtenteFromCodice";
        public const string IS_SELLER_MOBILE_TASK = ".isSeller";
        public const string SAVE_ANDROID_DEVICE_MOBILE_TASK = ".saveAndroidDevice";
        public const string SAVE_APPLE_DEVICE_MOBILE_TASK = ".saveAppleDevice";
        public const string SAVE_USER_DEVICE_MOBILE_TASK = ".saveUserDevice";
        public const string GET_RESET_BADGE_MOBILE_TASK = ".resetBadge";
        /// <summary>
        /// CHECK_VERSIONE_APP lacks the _MOBILE_TASK suffix, as do GET_TIPI_PRENOTAZIONE and the
        /// favourite and feedback names further down, yet all of them have the same dot-prefixed
        /// form.
        /// </summary>
        public const string CHECK_VERSIONE_APP = ".checkVersioneApp";

        public const string GET_CATEGORIE_ESERCENTI_MOBILE_TASK = ".getCategorieEsercenti";
        public const string GET_CATEGORIE_MOBILE_TASK = ".getCategorie";
        public const string GET_ARTICOLI_MOBILE_TASK = ".getArticoli";
        public const string GET_ARTICOLO_CATEGORIE_VARIANTI_MOBILE_TASK = ".getArticoloCategorieVarianti";
        public const string GET_ESERCENTI_MOBILE_TASK = ".getEsercenti";
        public const string GET_ESERCENTI_PRENOTAZIONI_MOBILE_TASK = ".getEsercentiPrenotazioni";
        public const string GET_IDS_CATEGORIE_SCHEDA_PRODOTTI_MOBILE_TASK = ".getIdsCategorieSchedaProdotti";
        public const string GET_IDS_SCHEDA_PRODOTTI_MOBILE_TASK = ".getIdsSchedaProdotti";
        public const string GET_IDS_ESERCENTI_NON_ABBONATI_MOBILE_TASK = ".getIdsEsercentiNonAbbonati";
        public const string GET_FILTRI_RICERCA_MOBILE_TASK = ".getFiltriRicerca";
        public const string GET_NAZIONI_MOBILE_TASK = ".getNazioni";
        public const string GET_COMUNI_MOBILE_TASK = ".getComuni";
        public const string GET_GENERI_MOBILE_TASK = ".getGeneri";
        /// <summary>
        /// The value of this constant is .getRecapitiTipo, with no Generi in it.
        /// </summary>
        public const string GET_RECAPITI_TIPO_GENERI_MOBILE_TASK = ".getRecapitiTipo";
        public const string GET_CONTENUTI_WEB_MOBILE_TASK = ".getContenutiWeb";
        public const string GET_CATEGORIE_CONTENUTI_WEB_MOBILE_TASK = ".getCategorieContenutiWeb";
        public const string GET_BANNER_MOBILE_TASK = ".getBanner";

        public const string GET_SALDO_CLIENTE_MOBILE_TASK = ".getSaldoCliente";
        /// <summary>
        /// INIT returns the quote for a cart and CHECKOUT places the order; the example calls them
        /// in that order with the same cart.
        /// </summary>
        public const string INIT_VENDITA_WEB_MOBILE_TASK = ".initVenditaWeb";
        public const string CHECKOUT_VENDITA_WEB_MOBILE_TASK = ".checkoutVenditaWeb";
        public const string GET_VENDITE_MOBILE_TASK = ".getVendite";
        public const string GET_VENDITA_MOBILE_TASK = ".getVendita";
        public const string GET_TOTALE_VENDITA_MOBILE_TASK = ".getTotaleVendita";
        public const string RICHIESTA_ANNULLAMENTO_VENDITA_MOBILE_TASK = ".richiestaAnnullamentoVendita";
        public const string GET_TRANSAZIONI_MONETA_COMPLEMENTARE_MOBILE_TASK = ".getTransazioniMonetaComplementare";
        public const string GET_MOVIMENTI_MONETA_COMPLEMENTARE_MOBILE_TASK = ".getMovimentiMonetaComplementare";
        public const string GENERA_TRANSAZIONE_ONLINE_MOBILE_TASK = ".generaTransazioneOnline";
        public const string GET_PROMOZIONI_MOBILE_TASK = ".getPromozioni";
        public const string GET_PROMOZIONE_MOBILE_TASK = ".getPromozione";

        public const string INIT_PRENOTAZIONE_WEB_MOBILE_TASK = ".initPrenotazioneWeb";
        public const string CHECKOUT_PRENOTAZIONE_WEB_MOBILE_TASK = ".checkoutPrenotazioneWeb";
        public const string GET_PRENOTAZIONI_MOBILE_TASK = ".getPrenotazioni";
        public const string GET_PRENOTAZIONE_MOBILE_TASK = ".getPrenotazione";
        public const string RICHIESTA_ANNULLAMENTO_PRENOTAZIONE_MOBILE_TASK = ".richiestaAnnullamentoPrenotazione";
        public const string GET_TIPI_PRENOTAZIONE = ".getTipiPrenotazione";
        public const string GET_MODALITA_PAGAMENTO_PRENOTAZIONI = ".getModalitaPagamentoPrenotazioni";
        public const string GET_PRENOTAZIONI_DISPONIBILITA_MOBILE_TASK = ".getPrenotazioniDisponibilita";
        public const string GET_LOCATION_TIPI_MOBILE_TASK = ".getLocationTipi";
        public const string GET_LOCATIONS_BY_TIPO_MOBILE_TASK = ".getLocationsByTipo";
        public const string GET_LOCATION_FROM_ID_OR_CODICE_MOBILE_TASK = ".getLocationFromIdOrCodice";
        public const string GET_TURNI_DISPONIBILI_MOBILE_TASK = ".getTurniDisponibili";
        public const string SET_TURNO_PLANNER_MOBILE_TASK = ".setTurnoPlanner";
        public const string GET_CORSI_TIPI_MOBILE_TASK = ".getCorsiTipi";
        public const string GET_CORSI_BY_TIPO_MOBILE_TASK = ".getCorsiByTipo";
        public const string GET_CORSI_DISPONIBILI_MOBILE_TASK = ".getCorsiDisponibili";
        public const string SET_CORSO_MOBILE_TASK = ".setCorso";
        public const string GET_CONFIGURAZIONE_MOBILE_TASK = ".getConfigurazione";
        public const string SEND_INFO_MAIL_MOBILE_TASK = ".sendInfoMail";
        public const string SEND_PRENOTAZIONE_INFO_MAIL_MOBILE_TASK = ".sendPrenotazioneInfoMail";

        public const string SET_PRODOTTO_PREFERITO = ".setProdottoPreferito";
        public const string REMOVE_PRODOTTO_PREFERITO = ".removeProdottoPreferito";
        public const string GET_PRODOTTI_PREFERITI = ".getProdottiPreferiti";
        /// <summary>
        /// The constants named ESERCENTI carry singular task texts, e.g. SET_ESERCENTI_PREFERITO is
        /// .setEsercentePreferito, so search by value rather than by name.
        /// </summary>
        public const string SET_ESERCENTI_PREFERITO = ".setEsercentePreferito";
        public const string REMOVE_ESERCENTI_PREFERITO = ".removeEsercentePreferito";
        public const string GET_ESERCENTI_PREFERITI = ".getEsercentiPreferiti";
        public const string COUNT_ESERCENTI_PREFERITO = ".countEsercentiPreferiti";
        public const string SET_FEEDBACK_PRODOTTO = ".setFeedbackProdotto";
        public const string GET_LIST_FEEDBACK_PRODOTTO = ".getListFeedbackProdotto";
        public const string SET_RECAPITO_MOBILE_TASK = ".setRecapito";
        public const string DELETE_RECAPITO_MOBILE_TASK = ".deleteRecapito";
        public const string GET_RECAPITO_MOBILE_TASK = ".getRecapito";
        public const string GET_RECAPITI_MOBILE_TASK = ".getRecapiti";
        #endregion
    }
}
