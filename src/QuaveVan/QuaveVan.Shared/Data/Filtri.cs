/*
 * Groups the filter lists in one object, with one list per filter kind, and defines the item
 * types. Each item type takes id and Nome from BaseFilter and exposes a display name through
 * IFilter.GetNome, so callers can show any kind the same way.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    public class Filtri
    {
        public List<RegioniFilter> Regioni { get; set; }
        public List<ComuniFilter> Comuni { get; set; }
        public List<EsercenteFilter> Esercenti { get; set; }
        public List<CategorieEsercentiFilter> CategorieEsercenti { get; set; }
        public List<CategorieFilter> Categorie { get; set; }
    }

    public class BaseFilter
    {
        public int id { get; set; }
        public string Nome { get; set; }
    }

    public class RegioniFilter : BaseFilter, IFilter
    {
        public string GetNome()
        {
            return Nome;
        }
    }
    public class ComuniFilter : BaseFilter, IFilter
    {
        public string GetNome()
        {
            return Nome;
        }
    }
    public class CategorieEsercentiFilter : BaseFilter, IFilter
    {
        public string GetNome()
        {
            return Nome;
        }
    }
    public class EsercenteFilter : BaseFilter, IFilter
    {
        /// <summary>
        /// GetNome returns NomeNegozio, not the inherited Nome, so an item with only Nome set
        /// yields null.
        /// </summary>
        public string NomeNegozio { get; set; }
        public string GetNome()
        {
            return NomeNegozio;
        }
    }

    public class CategorieFilter : BaseFilter, IFilter
    {
        /// <summary>
        /// This is a separate lowercase property next to the inherited Nome. GetNome reads this
        /// one, so a value in Nome alone does not reach the displayed name.
        /// </summary>
        public string nome { get; set; }
        public string GetNome()
        {
            return nome;
        }
    }
}
