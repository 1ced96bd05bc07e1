/*
 * Generic base for configuration singletons, where U is the concrete subclass and T the settings
 * type. Instance creates U lazily by reflection through a private constructor. GetData reads the
 * manifest resource named by the subclass's GetResourceName, deserializes it into T with
 * Newtonsoft.Json and caches the result in Data. If AppAssembly is set before the first GetData
 * call, it chooses the assembly to read from; otherwise the subclass's own assembly is used.
 */
using System.Reflection;
using System.IO;
using Newtonsoft.Json;

namespace QuaveVan
{
    public class ConfigurazioneBase<T, U> where T : class where U : class
    {
        /// <summary>
        /// The base returns null, and GetManifestResourceStream throws on a null name, so each
        /// subclass must override this.
        /// </summary>
        protected virtual string GetResourceName()
        {
            return null;
        }

        /// <summary>
        /// Static fields are separate for each closed generic type, so every subclass keeps its own
        /// instance.
        /// </summary>
        private static U _instance;
        public static U Instance
        {
            // Each private constructor is invoked with no arguments, so it must be parameterless;
            // if several exist, the last one enumerated is kept. When U has no private
            // constructor, null is returned.
            get
            {
                // singleton initialization
                if (_instance == null)
                {
                    // get declared constructors for the current type
                    foreach (var ctor in typeof(U).GetTypeInfo().DeclaredConstructors)
                    {
                        // only private constructors are used
                        if (ctor.IsPrivate)
                        {
                            // instantiate the private ctor
                            _instance = (U)ctor.Invoke(new object[0]);
                        }
                    }
                }

                // return the singleton instance
                return _instance;
            }
        }

        public Assembly AppAssembly { get; set; }

        public T Data { get; set; }

        public T GetData()
        {
            // Once Data is set, either by an earlier call or directly, the resource is not read
            // again.
            if (Data != null)
                return Data;

            Stream stream = null;

            // GetType() returns the concrete subclass, so its assembly is searched by default.
            if (AppAssembly == null)
            {
                stream = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(GetResourceName());
            }
            else
            {
                stream = AppAssembly.GetManifestResourceStream(GetResourceName());
            }

            // A resource that is not found yields a null stream, which makes the StreamReader
            // constructor throw.
            using (var sr = new StreamReader(stream))
            {
                string txt = sr.ReadToEnd();
                // An empty resource deserializes to null, so Data stays unset and the next call
                // reads the resource again.
                Data = JsonConvert.DeserializeObject<T>(txt);
                return Data;
            }
        }
    }
}
