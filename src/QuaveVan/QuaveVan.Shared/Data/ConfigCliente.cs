/*
 * Holds client-level app settings as a flat set of read/write auto-properties with no logic.
 * Strings carry labels, URLs and contact details, booleans switch features or layout choices on
 * and off, a few ints hold defaults and ids, and the coordinates are doubles. In the shown code
 * the instance is reached through ConfigurazioneBase<ConfigCliente,
 * ConfigClienteData>.Instance.GetData(). Turno.GetLabelPartecipanti reads VisualizzaIscritti from
 * it to decide whether course labels show a participant count. Until the object is filled, an
 * unset string stays null and an unset bool or int stays false or zero.
 */
namespace QuaveVan
{
    public class ConfigCliente
    {
        public string AppName { get; set; }
        public string Email { get; set; }
        public string RagioneSociale { get; set; }
        public string Telefono { get; set; }
        public string Indirizzo { get; set; }
        public bool Monoesercente { get; set; }
        public bool Wallet { get; set; }
        public bool CashBack { get; set; }
        public bool CambioPunti { get; set; }
        /// <summary>
        /// Several flags come in families that share a prefix, such as Fidelity...,
        /// MonetaComplementare... and EcommerceAbbigliamento.... Each one is a separate bool, and
        /// the shown code enforces no relation between a base flag and its variants.
        /// </summary>
        public bool FidelityPunti { get; set; }
        public bool FidelityCard { get; set; }
        public bool FidelityPuntiNonUtilizzabilePrenotazione { get; set; }
        public string FidelityLabel { get; set; }
        public bool MonetaComplementare { get; set; }
        public bool MonetaComplementareSpendibile { get; set; }
        public bool MonetaComplementareNonUtilizzabilePrenotazione { get; set; }
        public bool TransazioniConMovimentazioni { get; set; }
        public bool NascondiCashbackNellaHomePage { get; set; }
        public bool ImmaginePrenotazioneVisibile { get; set; }
        public bool SyncNetwork { get; set; }
        public string NomeMonetaComplementare { get; set; }
        public string PaginaInformativaUrl { get; set; }
        public bool VisualizzaDisponibilita { get; set; }
        public bool VisualizzaPrezzo { get; set; }
        public string FacebookId { get; set; }
        public bool FacebookLogin { get; set; }
        #region "Planner"
        public string PlannerBaseUrl { get; set; }
        public string PlannerVisualUrl { get; set; }
        public string PlannerVisualTitle { get; set; }
        public string IscrizioneTitle { get; set; }
        public bool PlannerLoginRichiesto { get; set; }
        /// <summary>
        /// Read by Turno.GetLabelPartecipanti. When this is false, the label drops the "N iscritti"
        /// count and shows "Corso attivo" or "In attesa di attivazione" instead, depending on
        /// whether CurrentUsers has reached MinUsers.
        /// </summary>
        public bool VisualizzaIscritti { get; set; }
        #endregion
        public bool VisualizzaWebViewDescrizione { get; set; }
        /// <summary>
        /// Like the other int settings, this is 0 when the source provides no value, so code
        /// reading it must treat 0 as a valid default.
        /// </summary>
        public int DefaultVisualizzaListaArticoli { get; set; }
        public bool VisualizzaNumeroArticoliCategoria { get; set; }
        public int DefaultTabPrenotazioni { get; set; }
        public bool RecensisciProdotti { get; set; }

        #region Db Nuvola
        public bool ConsultaNegozio { get; set; }
        public bool NascondiLabelNegozio { get; set; }
        #endregion

        public bool ColoreSubComeText { get; set; }
        public string HomePageSito { get; set; }
        public string HomePageSlideSito { get; set; }
        public bool HomeConHomePageSito { get; set; }
        public bool HomeConSlidePageSito { get; set; }
        public bool NomePrimaCategoriaTutteLeCategorie { get; set; }
        public bool ToolbarConLogo { get; set; }
        public bool ToolbarConSearch { get; set; }
        public bool MenuConLogo { get; set; }

        #region DettaglioProdotto e DettaglioEsercente
        public bool DettaglioArticoloSenzaCollapsingToolbar { get; set; }
        public bool TuttiIProdottiEsercenteApreCategorie { get; set; }
        public bool MostraRagioneSocialEsercente { get; set; }
        #endregion

        public bool OrdinaPerDistanza { get; set; }
        public string TuttiProdottiNegoziLabel { get; set; }
        public bool PrenotaEmail { get; set; }
        public string PrenotaEmailLabel { get; set; }
        public bool VisualizzaWizard { get; set; }
        public bool IconeAColori { get; set; }
        public int IdEventiNetwork { get; set; }
        public bool EventiDettaglioEsercente { get; set; }
        public bool VisualizzaImmagineProdotto { get; set; }
        public bool ImageHomeFill { get; set; }
        public bool Promozione { get; set; }
        public bool FoodEnjoy { get; set; }
        public bool CaricaDatiUtenteNellOrdine { get; set; }
        public bool EcommerceAbbigliamento { get; set; }
        public bool EcommerceAbbigliamentoRegalo { get; set; }
        public bool EcommerceAbbigliamentoBambino { get; set; }
        public bool Varianti { get; set; }
        public bool VisualizzaCashbackProdotti { get; set; }
        public bool Parenti { get; set; }
        public bool AggiornamentoObbligatorio { get; set; }
        public string CodiceEsercente { get; set; }
        public bool PlannerAttivo { get; set; }        
        public bool CellaProdottiGrande { get; set; }
        public string IdPrivacy { get; set; }
        public string BaseUrl { get; set; }
        public string BaseImageUrl { get; set; }        
        /// <summary>
        /// Coordinates are doubles here, while Planner stores Latitudine and Longitudine as
        /// decimal, so moving values between the two types needs an explicit conversion.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public string Digest { get; set; }
        public bool VisualizzaPrenotazionePagato { get; set; }
    }
}
