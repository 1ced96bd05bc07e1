/*
 * String constants for SQL comparison operators, including the two-word IS NULL and both
 * inequality spellings, != and <>.
 */
namespace QuaveVan
{
    public static class Comparatore
    {
        public const string EQUAL = "=";
        public const string NOT_EQUAL = "!=";
        public const string MAX = ">";
        public const string MIN = "<";
        public const string IS_NULL = "IS NULL";
        public const string DIFFERENT = "<>";
        public const string LIKE = "LIKE";
        public const string IN = "IN";
    }
}
