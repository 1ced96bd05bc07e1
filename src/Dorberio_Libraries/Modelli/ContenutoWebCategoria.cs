/*
 * Holds a category record's fields and builds its full image address from the configured base
 * image URL.
 */
namespace QuaveVan
{
    public class ContenutoWebCategoria : Base
    {
        public string Titolo { get; set; }
        
        public string Alias { get; set; }
        
        public int? IdCategoria { get; set; }
        
        public int IdStato { get; set; }
        
        public int IdAccesso { get; set; }
        
        public string Descrizione { get; set; }
        
        public string Immagine { get; set; }

        public int NumeroArticoli { get; set; }

        public int NumeroCategorie { get; set; }

        /// <summary>
        /// Joins the base URL and Immagine with a slash, so Immagine x.jpg gives base/x.jpg, while
        /// a null Immagine yields just base/.
        /// </summary>
        public string getImmagine()
        {
            return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseImageUrl + "/" + this.Immagine;
        }
    }
}
