/*
 * Empty base class with only a parameterless constructor; SaldoCliente derives from it.
 */
namespace QuaveVan
{
    public class Mobile
    {
        public Mobile()
        {
        }
    }
}
