/*
 * Date-range filter codes: a count followed by D for days or M for months, such as 7D or 12M.
 */
namespace QuaveVan
{
    public static class FiltroData
    {
        public const string TUTTE = "";
        public const string OGGI = "1D";
        public const string SETTIMANA = "7D";
        public const string UNMESE = "1M";
        public const string TREMESI = "3M";
        public const string SEIMESI = "6M";
        public const string UNANNO = "12M";
    }
}
