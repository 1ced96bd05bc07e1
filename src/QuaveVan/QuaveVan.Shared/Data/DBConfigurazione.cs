/*
 * Describes a configuration record read with Json.NET. It has public fields id and Codice, decimal
 * amounts and percentages, int day and sequence settings, and two booleans. Those two booleans are
 * read through the custom BoolConverter instead of Json.NET's default boolean handling.
 */
using Newtonsoft.Json;

namespace QuaveVan
{
    public class DBConfigurazione
    {
        /// <summary>
        /// These are public fields, not properties; Json.NET's default serialization includes
        /// public fields as well as properties.
        /// </summary>
        public int id;
        public string Codice;

        public decimal MonetaComplementareIscrizione { get; set; }
        public decimal PuntiVolumeIscrizione { get; set; }
        public string CodiceEsercenteProdottiNetwork { get; set; }

        public decimal PercentualeMonetaComplementareInCashBack { get; set; }
        public decimal MonetaComplementareInCashBackSoglia { get; set; }
        public decimal PercentualePuntiVolumeAcquisti { get; set; }
        public decimal Bonus { get; set; }
        public decimal BonusBenvenuto { get; set; }
        public decimal BonusBase { get; set; }
        public decimal MonetaComplementarePeriodico { get; set; }
        public int GiornoDelMeseAccredito { get; set; }
        public int SequenzaGiorniNotifichePerAbbonamento { get; set; }
        public decimal PercentualeCashBack { get; set; }

        /// <summary>
        /// The converter attribute decides how the JSON value becomes this bool, so changing the
        /// source format means checking BoolConverter too.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        public bool VisualizzaDisponibilitaPlannerUtentiNonRegistrati { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool VisualizzaDisponibilitaPlannerUtentiNonIscritti { get; set; }
    }
}
