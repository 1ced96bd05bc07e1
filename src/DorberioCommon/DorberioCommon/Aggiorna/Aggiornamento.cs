/*
 * Holds a single link string as a plain settable property, with no logic.
 */
using System;
namespace QuaveVan
{
    public class Aggiornamento
    {
        public String Link { get; set; }
    }
}
