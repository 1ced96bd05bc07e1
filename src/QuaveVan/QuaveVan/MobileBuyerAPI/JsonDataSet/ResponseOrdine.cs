/*
 * Outcome of placing an order: error text, id, whether payment is due, and the amount.
 */
namespace QuaveVan
{
    public class ResponseOrdine
    {
        public string Error { get; set; }
        public bool DaPagare { get; set; }
        public decimal TotaleDaPagare { get; set; }
        public int IdOrdine { get; set; }
        public bool Result { get; set; }
    }
}
