/*
 * Describes one sort as a field name and a direction string, which default to IdRef and lowercase
 * "asc".
 */
namespace QuaveVan
{
    public class OrderFilter
    {
        public string FieldName = "IdRef";
        public string OrderType = "asc";

        public OrderFilter()
        {
        }

        public OrderFilter(string fieldName, string orderType)
        {
            this.FieldName = fieldName;
            this.OrderType = orderType;
        }

        /// <summary>
        /// The static helpers write the direction in uppercase, unlike the lowercase default of the
        /// parameterless constructor.
        /// </summary>
        public static OrderFilter Desc(string fieldName)
        {
            return new OrderFilter(fieldName, "DESC");
        }

        public static OrderFilter Asc(string fieldName)
        {
            return new OrderFilter(fieldName, "ASC");
        }
    }
}
