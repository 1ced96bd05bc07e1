/*
 * Formats decimal prices Italian style with two decimals, so 1234.5 becomes "1.234,50 €".
 */
using System.Globalization;

namespace QuaveVan
{
    public static class Funzioni
    {
        private static readonly NumberFormatInfo FORMATO_ITALIANO = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        public static string formattaPrezzo(decimal prezzo)
        {
            return prezzo.ToString("#,##0.00", FORMATO_ITALIANO) + " €";
        }
    }
}
