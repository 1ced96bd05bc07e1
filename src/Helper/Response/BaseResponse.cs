/*
 * Generic response envelopes: a code with either a plain List of T or Data wrappers that pair each
 * T with an id, an error type and a user message.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    public class BaseResponse<T>
    {
        public int Code { get; set; }

        public List<T> List { get; set; }

        public List<BaseModel<T>> Data { get; set; }
    }

    public class BaseModel<T>
    {
        public int IdRef { get; set; }

        public T Data { get; set; }

        public int ErrorType { get; set; }

        public string UserMessage { get; set; }
    }
}
