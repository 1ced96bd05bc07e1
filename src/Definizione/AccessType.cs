/*
 * Three access kinds with fixed numeric values: Normal 0, FaceBook 1, Apple 2.
 */
namespace QuaveVan
{
    public enum AccessType
    {
        Normal = 0,
        FaceBook = 1,
        Apple = 2
    }
}
