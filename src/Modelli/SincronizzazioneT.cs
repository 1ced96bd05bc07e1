/*
 * Stores sync timestamps for SQLite as a base row with an auto-incremented key and a nullable
 * date. Each empty subclass stands for one synced kind and reuses those same columns.
 */
using System;
using SQLite;

namespace QuaveVan
{
    public class DataSincronizzazione
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public DateTime? data { get; set; }

        public DataSincronizzazione()
        {
            // data starts as DateTime.MinValue rather than null, so a fresh record already holds
            // the earliest possible date.
            data = new DateTime();
        }
    }

    public class SincronizzazioneArticolo:DataSincronizzazione
    { 
    }

    public class SincronizzazioneCategoria : DataSincronizzazione
    {
    }

    public class SincronizzazioneContenutoWeb : DataSincronizzazione
    {
    }

    public class SincronizzazioneContenutoWebCategoria : DataSincronizzazione
    {
    }

    public class SincronizzazioneEsercente : DataSincronizzazione
    {
    }

    public class SincronizzazioneNetworkClienteAcquisto : DataSincronizzazione
    {
    }
}
