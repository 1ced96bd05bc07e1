/*
 * Holds one purchase at a merchant, with its total, spent and complementary-currency amounts, and
 * converts it to and from JSON with Newtonsoft.Json.
 */
using System;
using Newtonsoft.Json;

namespace QuaveVan
{
    public class OperazioneAcquisto
    {
        public int IdEsercente { get; set; }
        public String Esercente { get; set; }
        public DateTime Data { get; set; }
        public decimal ImportoTotale { get; set; }
        public decimal ImportoSpeso { get; set; }
        public decimal MonetaComplementare { get; set; }
        public decimal MonetaComplementareAccreditata { get; set; }

        public bool Contabile { get; set; }
        public bool Movimento { get; set; }


        /// <summary>
        /// Any serialization exception is swallowed and becomes an empty string, so callers must
        /// test the result instead of catching.
        /// </summary>
        public static String OperazioneAcquistoToJson(OperazioneAcquisto operazioneAcquisto)
        {
            try
            {
                return JsonConvert.SerializeObject(operazioneAcquisto);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Input that cannot be parsed returns null instead of throwing, so callers must null-check
        /// the result.
        /// </summary>
        public static OperazioneAcquisto JsonToOperazioneAcquisto(String jOperazioneAcquisto)
        {
            try
            {
                return (JsonConvert.DeserializeObject<OperazioneAcquisto>(jOperazioneAcquisto));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
