/*
 * Request options for JSON calls: a BinaryPath flag, filters, parameters, ordering, page and
 * count; Costanti.PATHDATA spells BinaryPath true.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    public class JsonConf
    {
        public bool BinaryPath { get; set; }

        public List<Filter> filter { get; set; }

        public string[] Params { get; set; }

        public List<OrderFilter> orderFilter { get; set; }

        public int page { get; set; }

        public int count { get; set; }
    }
}
