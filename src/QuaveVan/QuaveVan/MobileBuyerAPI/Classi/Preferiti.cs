/*
 * Declares a favourite-item record made only of public string fields, with no behavior.
 */
namespace QuaveVan
{
   public class Preferiti : Base
    {
        public string IdArticolo;
        public string IdEsercente;
        public string IdUtente;
        public string Nome;
        public string NomeBreve;
        public string Immagine;
        public string Categoria;
        public string NomeNegozio;
     

}
}
