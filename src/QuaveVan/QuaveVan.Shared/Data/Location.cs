/*
 * Defines two plain record types with no behavior: a location kind and a location. Each has an int
 * id, a code, a name, descriptive text and int ids of other records such as listino and articolo.
 * Both end with the same DataCreazione, DataUltimaModifica, DBCode and RowCode fields that Planner
 * and Turno also carry.
 */
using SQLite;
using System;

namespace QuaveVan
{
    public class LocationTipo
    {
        public int id { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }
        public int IdListino { get; set; }
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public DateTime DataCreazione { get; set; }
        public DateTime DataUltimaModifica { get; set; }
        public string DBCode { get; set; }
        public int RowCode { get; set; }
    }

    public class Location
    {
        public int id { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public int IdLocationTipo { get; set; }
        public int IdArticolo { get; set; }
        public int IdPersonaleRiferimento { get; set; }
        public int IdListino { get; set; }
        public DateTime DataCreazione { get; set; }
        public DateTime DataUltimaModifica { get; set; }
        public string DBCode { get; set; }
        public int RowCode { get; set; }

    }
}
