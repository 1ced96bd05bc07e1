/*
 * Loads the home entries, a list of Item records, from the embedded Home.json through the HomeData
 * singleton.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    /// <summary>
    /// T is List&lt;Item&gt;, so the resource must hold a JSON array, and GetData returns the whole
    /// list.
    /// </summary>
    public class HomeData : ConfigurazioneBase<List<Item>, HomeData>
    {
        private HomeData()
        {
        }

        protected override string GetResourceName()
        {
            return "Home.json";
        }
    }

    /// <summary>
    /// Each entry carries a title, an icon, an action, a URL, a set of ids and several display
    /// flags.
    /// </summary>
    public class Item
    {
        public string Titolo { get; set; }

        public string Icona { get; set; }

        public string Azione { get; set; }

        public string Url { get; set; }

        public int[] Ids { get; set; }

        public bool Inclusivo { get; set; }

        public bool Login { get; set; }

        public bool Visibile { get; set; }

        public bool Contattaci { get; set; }

        public bool IsEvento { get; set; }
    }
}
