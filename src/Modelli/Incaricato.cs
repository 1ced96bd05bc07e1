/*
 * Plain record with a reference id, a code, a name and a number.
 */
namespace QuaveVan
{
    public class Incaricato
    {
        public int IdRef { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }
        public int Num { get; set; }
    }
}
