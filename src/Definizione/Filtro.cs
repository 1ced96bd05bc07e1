namespace QuaveVan
{
    public interface IFilter
    {
        // Returns the filter name
        string GetNome();
    }
}
