/*
 * Defines a merchant category record that mixes auto-properties with public fields. Its only
 * behavior is the getImmagine accessor, and the search-bar name field starts as an empty string
 * instead of null.
 */
using System;

namespace QuaveVan
{
    public class EsercenteCategoria : Base
    {

        public int? WebId { get; set; }
        public String Codice { get; set; }
        public int? IdCategoria { get; set; }
        public int Posizione { get; set; }
        public String Nome { get; set; }
        public String Descrizione { get; set; }
        public String Immagine { get; set; }
        /// <summary>
        /// Returns the Immagine property itself, so reads through the method and through the
        /// property always agree.
        /// </summary>
        public string getImmagine() {return Immagine;}
        public String Pubblicato { get; set; }
        public String Archiviato { get; set; }
        public String Note { get; set; }
        public int NumeroProdotti { get; set; }
        public int NumeroCategorie { get; set; }
        /// <summary>
        /// Public field rather than property, so it defaults to false until explicitly set.
        /// </summary>
        public Boolean CategoriaProdotti;
        /// <summary>
        /// Initialized to an empty string, so code reading it gets "" rather than null until
        /// something assigns it.
        /// </summary>
        public String NomeSearchBar = "";
    }
}
