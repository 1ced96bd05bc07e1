/*
 * Holds one web content item (title, texts, dates, images, status and counters) and turns its
 * stored image paths and text into values ready for display. The two image helpers return an
 * absolute value unchanged and otherwise put the BaseImageUrl read from ConfigurazioneBase in
 * front. getTestCompleto wraps the body text in a minimal HTML page.
 */
using System;

namespace QuaveVan
{
    public class ContenutoWeb : Base
    {
        public string Titolo { get; set; }

        public DateTime DataContenuto { get; set; }

        public DateTime DataCreazione { get; set; }

        public DateTime DataUltimaModifica { get; set; }

        public string TestoIntroduttivo { get; set; }

        public string TestoCompleto { get; set; }

        public int IdCategoria { get; set; }

        public int IdEsercente { get; set; }

        public string NomeNegozio { get; set; }
        
        public int PosizionePubblicazione { get; set; }

        public int IdStato { get; set; }

        public int IdAccesso { get; set; }

        public int Visualizzazioni { get; set; }

        public string InEvidenza { get; set; }

        public int? Versione { get; set; }

        public string Descrizione { get; set; }

        public string Miniatura { get; set; }

        public string Immagine { get; set; }

        public DateTime? UltimaModifica { get; set; }

        public DateTime? UltimaSincronizzazione { get; set; }

        public string RichiestaCancellazione { get; set; }

        /// <summary>
        /// Null or empty gives an empty string. A relative path is joined to BaseImageUrl with no
        /// separator added, unlike getMiniatura, so a base of "x" and an Immagine of "a.jpg" give
        /// "xa.jpg".
        /// </summary>
        public string getImmagine()
        {
            if (string.IsNullOrEmpty(this.Immagine))
            {
                return "";
            }

            if (this.Immagine.ToLower().StartsWith("https") || this.Immagine.ToLower().StartsWith("http"))
            {
                return this.Immagine;
            }

            return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseImageUrl + this.Immagine;
        }

        /// <summary>
        /// Falls back to TestoIntroduttivo when TestoCompleto is null or empty, and places the
        /// chosen text inside the div with id content. The text is inserted as it is, without HTML
        /// encoding.
        /// </summary>
        public string getTestCompleto()
        {
            string html = "<html><head></head><body><div id=\"content\">{0}</div></body></html>";
            if (string.IsNullOrEmpty(this.TestoCompleto))
            {
                return string.Format(html, this.TestoIntroduttivo);
            }
            
            return string.Format(html, this.TestoCompleto);
        }

        public string getMiniatura()
        {
            if(string.IsNullOrEmpty(this.Miniatura))
            {
                return "";
            }

            if (this.Miniatura.ToLower().StartsWith("https://") || this.Miniatura.ToLower().StartsWith("http://"))
            {
                return this.Miniatura;
            }

            return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseImageUrl + "/" + this.Miniatura; 
        }
    }
}
