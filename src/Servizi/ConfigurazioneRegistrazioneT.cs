/*
 * Describes the registration fields as pairs of flags, one plain flag and one Obbligatorio flag
 * for each field. They are loaded from the embedded Registrazione.json through the
 * RegistrazioneData singleton.
 */
namespace QuaveVan
{
    public class RegistrazioneConfigurazione
    {
        /// <summary>
        /// Each field's plain flag is followed by its Obbligatorio counterpart. Nothing here ties
        /// the two together, so each value comes only from the JSON file.
        /// </summary>
        public bool Nome{ get; set; }
        public bool ObbligatorioNome { get; set; }
        public bool Cognome{ get; set; }
        public bool ObbligatorioCognome { get; set; }
        public bool Email{ get; set; }
        public bool ObbligatorioEmail { get; set; }
        public bool ConfermaEmail{ get; set; }
        public bool ObbligatorioConfermaEmail { get; set; }
        public bool Ragione{ get; set; }
        public bool ObbligatorioRagione { get; set; }
        public bool Genere{ get; set; }
        public bool ObbligatorioGenere { get; set; }
        public bool Nascita{ get; set; }
        public bool ObbligatorioNascita { get; set; }
        public bool CAP{ get; set; }
        public bool ObbligatorioCAP { get; set; }
        public bool Telefono{ get; set; }
        public bool ObbligatorioTelefono { get; set; }
        public bool Cellulare{ get; set; }
        public bool ObbligatorioCellulare { get; set; }
        public bool Fax{ get; set; }
        public bool ObbligatorioFax { get; set; }
        public bool PI{ get; set; }
        public bool ObbligatorioPI { get; set; }
        public bool Web{ get; set; }
        public bool ObbligatorioWeb { get; set; }
        public bool CodiceSponsor{ get; set; }
        public bool ObbligatorioCodiceSponsor{ get; set; }
        public bool Nazione{ get; set; }
        public bool ObbligatorioNazione { get; set; }
        public bool Indirizzo{ get; set; }
        public bool ObbligatorioIndirizzo{ get; set; }
        public bool Username{ get; set; }
        public bool ObbligatorioUsername{ get; set; }
        public bool CodiceFiscale{ get; set; }
        public bool ObbligatorioCodiceFiscale { get; set; }
    }

    /// <summary>
    /// GetResourceName supplies the resource name, and the inherited GetData reads and caches the
    /// settings on its first call.
    /// </summary>
    public class RegistrazioneData : ConfigurazioneBase<RegistrazioneConfigurazione, RegistrazioneData>
    {
        private RegistrazioneData()
        {
        }

        /// <summary>
        /// The name goes straight to GetManifestResourceStream, so it must match the full manifest
        /// name of the embedded resource.
        /// </summary>
        protected override string GetResourceName()
        {
            return "Registrazione.json";
        }
    }
}
