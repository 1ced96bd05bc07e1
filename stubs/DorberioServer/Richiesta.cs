using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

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

        /// <summary>
        /// Una lista di id scritta come [1,2] o 1,2
        /// </summary>
        public List<int> Ids(string nome)
        {
            return this[nome].Trim('[', ']').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim())).ToList();
        }
    }
}
