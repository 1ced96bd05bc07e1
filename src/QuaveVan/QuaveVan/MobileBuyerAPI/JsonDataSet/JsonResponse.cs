/*
 * Declares the response shapes for login, product reviews, favourites and password recovery, plus
 * a general result. All are plain properties for deserialized data. The non-generic Response here
 * is a distinct type from the generic Response<T>, since C# tells them apart by type-parameter
 * count.
 */
using System;
using System.Collections.Generic;
using QuaveVan;

namespace QuaveVan
{
    public class Response
    {
        /// <summary>
        /// Result and result are two separate properties because C# names are case-sensitive; which
        /// one gets filled depends on the key casing in the incoming data.
        /// </summary>
        public bool Result { get; set; }
        public int Code { get; set; }
        public String Error { get; set; }

        public bool result { get; set; }

        public String message { get; set; }
    }

    public class ResponseLogin
    {

        public bool Result { get; set; }
        public int Code { get; set; }
        public String Error { get; set; }
        /// <summary>
        /// Null when the data carries no user, for example on a failed login.
        /// </summary>
        public Cliente Utente { get; set; }
        public SaldoCliente Saldi { get; set; }
    }

    public class ResponseListFeedbackProdotto
    {
        public bool result { get; set; }
        public String message { get; set; }
        public List<Review> valutazioni {get;set;}
    }

    public class ResponseProdottiPreferiti
    {
        public bool result { get; set; }
        public String message { get; set; }
        public List<Preferiti> preferiti { get; set; }
    }



    public class ResponseRecPwd
    {
        public bool result { get; set; }
        public String message { get; set; }
    }
}
