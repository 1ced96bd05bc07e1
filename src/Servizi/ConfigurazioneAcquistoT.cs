/*
 * Declares purchase feature switches and AcquistoData, a ConfigurazioneBase singleton that loads
 * them from the embedded Acquisto.json resource.
 */
namespace QuaveVan
{
    public class AcquistoConfigurazione
    {
        public bool SpedizioneMultipla{ get; set; }

        public bool Incaricati{ get; set; }

        public bool Prenotazione{ get; set; }

        public bool Acquisto{ get; set; }
    }

    public class AcquistoData : ConfigurazioneBase<AcquistoConfigurazione, AcquistoData>
    {
        /// <summary>
        /// Private, because Instance builds the object only through private constructors.
        /// </summary>
        private AcquistoData()
        {
        }

        protected override string GetResourceName()
        {
            return "Acquisto.json";
        }
    }
}
