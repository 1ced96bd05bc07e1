/*
 * Result of a user operation, exposing both userId and id alongside an optional Cliente object.
 */
using System;


namespace QuaveVan
{
    public class MobileUserResult
    {
        public bool result { get; set; }
        public string error { get; set; }
        public String message { get; set; }
        public int userId { get; set; }
        public int id { get; set; }
        public String username { get; set; }
        public Cliente User { get; set; }
    }
}
