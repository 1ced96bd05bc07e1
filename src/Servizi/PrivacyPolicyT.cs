using System.IO;
using System.Reflection;

namespace QuaveVan
{
    public static class PrivacyPolicy
    {
        public static string GetText()
        {
            using (var sr = new StreamReader(typeof(PrivacyPolicy).GetTypeInfo().Assembly.GetManifestResourceStream("PrivacyPolicy.txt")))
            {
                var config = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData();
                string appName = config.AppName;
                string email = config.Email;
                string ragioneSociale = config.RagioneSociale;
                string indirizzo = config.Indirizzo;
                string telefono = config.Telefono;
                return string.Format(sr.ReadToEnd(), appName, email, ragioneSociale, indirizzo, telefono);
            }
        }
    }
}
