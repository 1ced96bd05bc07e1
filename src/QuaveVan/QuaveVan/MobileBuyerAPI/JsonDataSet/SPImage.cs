/*
 * Image entry with a title, a full image string and a thumbnail string.
 */
using System;

namespace QuaveVan
{
    public class SPImage
    {
        public String title { get; set; }
        public String image { get; set; }
        public String image_thumb { get; set; }
    }
}
