using System;


namespace QuaveVan
{
    /// <summary>
    /// Generic envelope whose payload must be a reference type, so content is null when absent.
    /// </summary>
    public class Response<T>
        where T : class
    {
        public bool result { get; set; }
        public String error { get; set; }
        public String message { get; set; }
        public Int32 code { get; set; }
        public String type { get; set; }

        public T content { get; set; }
    }
}
