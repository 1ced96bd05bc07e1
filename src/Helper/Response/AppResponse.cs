/*
 * Outcome status of a response: OK, KO, or a reference error.
 */
namespace QuaveVan
{
    public enum ResponseCode { OK, KO, REFERENCE_ERROR}
}
