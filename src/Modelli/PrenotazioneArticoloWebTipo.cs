/*
 * Lookup record for a booked item type, with code, name, description and notes on top of Base.
 */
namespace QuaveVan
{
    public class PrenotazioneArticoloWebTipo : Base
    {
        public string Codice { get; set; }

        public string Nome { get; set; }

        public string Descrizione { get; set; }

        public string Note { get; set; }
    }
}
