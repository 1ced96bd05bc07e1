/*
 * Sort tokens: plain ASC and DESC, plus keys written as field-index, hyphen, direction, where the
 * digits 0 to 3 select the field.
 */
namespace QuaveVan
{
    public static class Ordine
    {
        public const string DESC = "DESC";
        public const string ASC = "ASC";
        public const string NOME_ASC  = "0-ASC";
        public const string NOME_DESC = "0-DESC";
        public const string DATA_ASC  = "1-ASC";
        public const string DATA_DESC = "1-DESC";
        public const string PREZZO_ASC  = "2-ASC";
        public const string PREZZO_DESC = "2-DESC";
        /// <summary>
        /// Unlike the other keyed tokens, both distance keys end with an extra hyphen.
        /// </summary>
        public const string DISTANZA_ASC  = "3-ASC-";
        public const string DISTANZA_DESC = "3-DESC-";
    }
}
