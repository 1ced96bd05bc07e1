/*
 * Carries billing details as plain settable properties with no validation or logic. Numeric nation
 * and municipality ids sit beside a free-text foreign municipality field.
 */
using Newtonsoft.Json;

namespace QuaveVan
{
    public class DatiFatturazione
    {
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string RagioneSociale { get; set; }
        public string CF { get; set; }
        public string PIVA { get; set; }
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        /// <summary>
        /// Value-type ids default to 0 when never assigned, so 0 cannot be told apart from unset.
        /// </summary>
        public int IdNazione { get; set; }
        public int IdComune { get; set; }
        public string ComuneEstero { get; set; }
        public string Telefono { get; set; }
        public string EmailPEC { get; set; }
        public string CodiceDestinatario { get; set; }
        public bool RichiediFattura { get; set; }
    }
}
