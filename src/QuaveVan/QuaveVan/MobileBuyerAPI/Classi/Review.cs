/*
 * Holds a product review and substitutes a localized placeholder whenever the comment text is null
 * or empty.
 */
using System;

namespace QuaveVan
{
    public class Review : Base
    {
        public string Titolo { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }


        public string Commento
        {
            // Anything reading Commento, a serializer included, gets the placeholder instead of
            // null or "", so an empty comment cannot be read back as empty.
            get { if (string.IsNullOrEmpty(_commento)) return Resx.AppResources.RecensioneCommentoNonInserito; else return _commento; }

            set { _commento = value; }

        }


        public String IdArticolo;
        public float Voto;
        public DateTime DataUltimaModifica;

        private string _commento;

        public Review() { }

    }

   
}
