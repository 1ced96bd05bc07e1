/*
 * Names a menu together with its list of Item entries, and binds MenuData to the resource
 * "Menu.json" through the generic ConfigurazioneBase, typed as a list of Menu.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuaveVan
{
    public class Menu
    {
        public string Nome { get; set; }
        public List<Item> Items { get; set; }

    }

    public class MenuData : ConfigurazioneBase<List<Menu>, MenuData>
    {
        /// <summary>
        /// Private, so no other code can create a MenuData with new.
        /// </summary>
        private MenuData()
        {
        }

        protected override string GetResourceName()
        {
            return @"Menu.json";
        }
    }
}
