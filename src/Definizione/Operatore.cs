/*
 * String constants for the SQL logical operators AND and OR.
 */
namespace QuaveVan
{
    public static class Operatore
    {
        public const string AND = "AND";
        public const string OR = "OR";
    }
}
