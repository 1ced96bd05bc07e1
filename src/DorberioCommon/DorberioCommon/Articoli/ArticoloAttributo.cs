/*
 * Models an article's attributes, each with its possible values, stock and photos, plus a
 * collection entry whose attributes carry one chosen value. GetGallery turns a value's photos into
 * image addresses, taking the base image URL for relative paths from the client configuration
 * singleton.
 */
using System;
using System.Collections.Generic;

namespace QuaveVan
{
    public class ArticoloAttributo
    {
        public int id { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }

        public List<AttributoValore> Valori { get; set; }
    }

    public class AttributoValore
    {
        public string Valore { get; set; }
        public decimal Disponibilita { get; set; }
        public List<Photo> Immagini { get; set; }


        public List<String> GetGallery()
        {
            // A missing or empty photo list yields a new empty list, never null.
            if (Immagini == null || Immagini.Count == 0) { return new List<string>(); }

            List<String> Result = new List<string>();

            foreach (Photo p in Immagini)
            {
                if (p.FilePath.ToLower().StartsWith("https") || p.FilePath.ToLower().StartsWith("http"))
                    Result.Add(p.FilePath);
                else
                    Result.Add(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseImageUrl + p.FilePath);
            }
            return Result;
        }
    }

    public class ArticoloCollezione
    {
        public int id { get; set; }
        public decimal? PrezzoIvato { get; set; }
        public decimal? PrezzoOffertaIvato { get; set; }
        public decimal? Disponibilita { get; set; }
        public List<ArticoloCollezioneAttributo> Attributi { get; set; }
    }

    public class ArticoloCollezioneAttributo
    {
        public int id { get; set; }
        public string Codice { get; set; }
        public string Nome { get; set; }
        public string Valore { get; set; }
    }
}
