/*
 * Loads the embedded PrivacyPolicy.txt template and fills its placeholders {0} to {4} with the app
 * name, email, company name, address and phone from the client configuration.
 */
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
                return string.Format(sr.ReadToEnd(), config.AppName, config.Email, config.RagioneSociale, config.Indirizzo, config.Telefono);
            }
        }
    }
}
