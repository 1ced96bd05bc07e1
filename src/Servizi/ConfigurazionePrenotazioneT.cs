/*
 * Declares booking options and loads them from the embedded Prenotazione.json through the
 * PrenotazioneData singleton. The options are feature flags, minimum and maximum hours for a
 * request, and a cap on bookable products.
 */
namespace QuaveVan
{
    public class PrenotazioneCon
    {
        public string InformativaUtilizzoRiduzioni { get; set; }

        public bool Data { get; set; }

        public bool DataObbligatoria { get; set; }

        public bool Ora { get; set; }

        public bool Coperti { get; set; }

        public bool Asporto { get; set; }

        /// <summary>
        /// These hour bounds are plain ints, so a key missing from the JSON leaves them at 0.
        /// </summary>
        public int OreMinimeRichiestaPrenotazione { get; set; }

        public int OreMassimeRichiestaPrenotazione { get; set; }

        public bool IsPlanner { get; set; }

        public bool Diretto { get; set; }

        public bool Domicilio { get; set; }

        /// <summary>
        /// Flag se prenotare tavolo dal tavolo (oltre alle info anche i prodotti)
        /// </summary>
        /// <value><c>true</c> if prenota tavolo; otherwise, <c>false</c>.</value>
        public bool PrenotaTavolo { get; set; }

        /// <summary>
        /// This is also left at 0 when the resource omits it.
        /// </summary>
        public int MaxProdottiPrenotabili { get; set; }
    }

    public class PrenotazioneData : ConfigurazioneBase<PrenotazioneCon, PrenotazioneData>
    {
        /// <summary>
        /// Private, so callers go through Instance, which invokes only private constructors.
        /// </summary>
        private PrenotazioneData()
        {
        }

        protected override string GetResourceName()
        {
            return "Prenotazione.json";
        }
    }
}
