/*
 * Singleton that loads ConfigCliente settings from the embedded ConfigCliente.json resource
 * through ConfigurazioneBase.
 */
namespace QuaveVan
{
    public class ConfigClienteData : ConfigurazioneBase<ConfigCliente, ConfigClienteData>
    {
        private ConfigClienteData()
        {
        }

        protected override string GetResourceName()
        {
            return "ConfigCliente.json";
        }
	}
}
