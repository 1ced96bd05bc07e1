// Part of the stand-in for the network's backend (see Programma.cs): the fields of a request and the rules they share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// I campi di una richiesta (query e form) e le regole comuni: pagine, ricerca, ordine.
    /// </summary>
    public class Richiesta
    {
        private readonly Dictionary<string, string> campi = new Dictionary<string, string>();

        public Dati Dati { get; private set; }

        public string CodiceEsercente { get; private set; }

        public string Option { get { return this["option"]; } }

        public string Task { get { return this["task"]; } }

        public static async Task<Richiesta> Leggi(HttpContext contesto, Dati dati)
        {
            var richiesta = new Richiesta { Dati = dati, CodiceEsercente = contesto.Request.Headers["CodiceEsercente"].ToString() };
            foreach (var campo in contesto.Request.Query)
            {
                richiesta.campi[campo.Key] = campo.Value.ToString();
            }
            if (contesto.Request.HasFormContentType)
            {
                foreach (var campo in await contesto.Request.ReadFormAsync())
                {
                    richiesta.campi[campo.Key] = campo.Value.ToString();
                }
            }
            return richiesta;
        }

        public string this[string nome]
        {
            get { string valore; return campi.TryGetValue(nome, out valore) ? valore : ""; }
        }

        public int Intero(string nome)
        {
            int valore;
            return int.TryParse(this[nome], out valore) ? valore : 0;
        }

        public decimal Decimale(string nome)
        {
            decimal valore;
            return decimal.TryParse(this[nome], NumberStyles.Number, CultureInfo.InvariantCulture, out valore) ? valore : 0m;
        }

        public DateTime Data(string nome)
        {
            return DateTime.Parse(this[nome], CultureInfo.InvariantCulture);
        }

        public T Json<T>(string nome)
        {
            return string.IsNullOrWhiteSpace(this[nome]) ? default(T) : JsonConvert.DeserializeObject<T>(this[nome], Programma.IMPOSTAZIONI);
        }

        public IEnumerable<T> Pagina<T>(IEnumerable<T> righe)
        {
            int count = Intero("Count");
            return count > 0 ? righe.Skip(Intero("Page") * count).Take(count) : righe;
        }

        /// <summary>
        /// Search: cercato senza distinguere maiuscole in uno dei testi
        /// </summary>
        public bool Cerca(params string[] testi)
        {
            return this["Search"] == "" || testi.Any(t => t != null && t.Contains(this["Search"], StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Order: campo-ASC|DESC, 0 nome, 1 data, 2 prezzo, 3 distanza dalla posizione lat,lng scritta dopo
        /// </summary>
        public IEnumerable<T> Ordina<T>(IEnumerable<T> righe, Func<T, string> nome, Func<T, DateTime?> data, Func<T, decimal?> prezzo = null, Func<T, double?> distanza = null)
        {
            var parti = this["Order"].Split('-', 3);
            Func<T, object> chiave = parti[0] == "0" ? x => nome(x) : parti[0] == "1" ? x => data(x) : parti[0] == "2" && prezzo != null ? x => prezzo(x) : parti[0] == "3" && distanza != null ? x => distanza(x) : (Func<T, object>)null;
            if (chiave == null)
            {
                return righe;
            }
            return parti.Length > 1 && parti[1] == Ordine.DESC ? righe.OrderByDescending(chiave) : righe.OrderBy(chiave);
        }

        /// <summary>
        /// Distanza in km dalla posizione scritta nell'ordine per distanza (3-ASC-lat,lng); senza posizione, nessuna
        /// </summary>
        public double? Distanza(decimal? lat, decimal? lng)
        {
            var parti = this["Order"].Split('-', 3);
            if (parti[0] != "3" || parti.Length < 3 || parti[2] == "" || lat == null || lng == null)
            {
                return null;
            }
            var posizione = parti[2].Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture) * Math.PI / 180).ToArray();
            double la = (double)lat.Value * Math.PI / 180, lo = (double)lng.Value * Math.PI / 180;
            double h = Math.Pow(Math.Sin((la - posizione[0]) / 2), 2) + Math.Cos(la) * Math.Cos(posizione[0]) * Math.Pow(Math.Sin((lo - posizione[1]) / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>
        /// Con l'header CodiceEsercente si vede solo quell'esercente, con i suoi prodotti e categorie
        /// </summary>
        public IEnumerable<EsercenteServer> Esercenti
        {
            get { return Dati.Esercenti.Where(e => CodiceEsercente == "" || e.Codice == CodiceEsercente); }
        }

        public IEnumerable<Articolo> Articoli
        {
            get { return Dati.Articoli.Where(a => Esercenti.Any(e => e.IdRef == a.IdEsercente)); }
        }

        public IEnumerable<CategoriaServer> Categorie
        {
            get { return Dati.ArticoloCategorie.Where(c => c.IdEsercente == null || Esercenti.Any(e => e.IdRef == c.IdEsercente)); }
        }

        /// <summary>
        /// Una lista di id scritta come [1,2] o 1,2
        /// </summary>
        public List<int> Ids(string nome)
        {
            return this[nome].Trim('[', ']').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim())).ToList();
        }
    }
}
