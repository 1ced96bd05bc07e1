/*
 * Carries the contents of a booking email as settable properties. The date stays a plain string,
 * and the party size is an int defaulting to 0.
 */
using System;

namespace QuaveVan
{
    public class PrenotazioneEmail
    {
        public string NomeCognome { get; set; }

        public string Telefono { get; set; }

        public string Oggetto { get; set; }

        public string Email { get; set; }

        public string Destinatario { get; set; }

        public string Messaggio { get; set; }

        public bool AlMittente { get; set; }

        /// <summary>
        /// String, not DateTime, so no date parsing or validation happens at this level.
        /// </summary>
        public String Data { get; set; }

        public int NumeroPersone { get; set; }
    }
}
