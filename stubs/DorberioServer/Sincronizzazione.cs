// Part of the stand-in for the network's backend (see Programma.cs): the generic data call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// La chiamata generica (DorberioService.Execute): una tabella per modello, con filtri, ordini e pagine
    /// </summary>
    public static class Sincronizzazione
    {
        private static readonly JsonSerializer SERIALIZZATORE = JsonSerializer.Create(Programma.IMPOSTAZIONI);

        private class Tabella
        {
            public Func<Richiesta, IEnumerable<object>> Righe;
            /// <summary>
            /// La lista dei dati da aggiornare; null per una tabella in sola lettura
            /// </summary>
            public Func<Dati, IList> Lista;
        }

        private static readonly Dictionary<string, Tabella> TABELLE = new Dictionary<string, Tabella>
        {
            { Costanti.CLIENTE, new Tabella { Righe = r => r.Dati.Clienti.Select(r.Dati.Pubblico), Lista = d => d.Clienti } },
            { "esercente", new Tabella { Righe = r => r.Esercenti, Lista = d => d.Esercenti } },
            { "articolo", new Tabella { Righe = r => r.Articoli.Select(a => ConVisibileEsercente(r, a)), Lista = d => d.Articoli } },
            { "articolocategoria", new Tabella { Righe = r => r.Categorie, Lista = d => d.ArticoloCategorie } },
            { "contenutoweb", new Tabella { Righe = r => r.Dati.ContenutiWeb, Lista = d => d.ContenutiWeb } },
            { "contenutowebcategoria", new Tabella { Righe = r => r.Dati.ContenutoWebCategorie, Lista = d => d.ContenutoWebCategorie } },
            { "venditaweb", new Tabella { Righe = r => r.Dati.Vendite, Lista = d => d.Vendite } },
            { "venditawebarticolo", new Tabella { Righe = r => r.Dati.Vendite.SelectMany(v => v.Articoli) } },
            { "prenotazionewebtipo", new Tabella { Righe = r => r.Dati.PrenotazioneTipi.Select(t => new PrenotazioneWebTipo { IdRef = t.id, Codice = t.codice, Nome = t.nome }) } }
        };

        public static object Esegui(Richiesta r)
        {
            if (r["digest"] != r.Dati.Digest)
            {
                return new { Code = 10 };
            }
            int punto = r.Task.IndexOf('.');
            string modello = punto < 0 ? r.Task : r.Task.Substring(0, punto);
            string task = punto < 0 ? "" : r.Task.Substring(punto);
            Tabella tabella;
            var righe = TABELLE.TryGetValue(modello, out tabella) ? tabella.Righe(r).Select(x => x as JObject ?? JObject.FromObject(x, SERIALIZZATORE)).ToList() : new List<JObject>();

            if (task == Costanti.LOGIN)
            {
                var credenziali = JObject.Parse(r[modello]);
                var cliente = r.Dati.Accedi((string)credenziali["Username"], (string)credenziali["Password"]);
                return cliente == null ? (object)new { Code = 10 } : new { Code = 0, Data = new[] { new { cliente.IdRef, Data = r.Dati.Pubblico(cliente) } } };
            }
            if (task == Costanti.UPDATES_TASK)
            {
                return new { Code = 0, Data = ((JArray)JObject.Parse(r[modello])["Data"]).Select(x => Aggiorna(r.Dati, modello, tabella, (JObject)x)).ToList() };
            }

            var conf = r[modello] == "" ? new JObject() : JObject.Parse(r[modello]);
            var filtri = conf["filter"] as JArray;
            var passano = righe.Where(x => filtri == null || Passa(x, filtri));
            foreach (var ordine in (conf["orderFilter"] as JArray ?? new JArray()).Reverse())
            {
                string campo = (string)ordine["FieldName"];
                var confronto = Comparer<JToken>.Create(Compara);
                passano = string.Equals((string)ordine["OrderType"], Ordine.DESC, StringComparison.OrdinalIgnoreCase)
                    ? passano.OrderByDescending(x => Campo(x, campo), confronto) : passano.OrderBy(x => Campo(x, campo), confronto);
            }
            int pagina = (int?)conf["page"] ?? -1, quante = (int?)conf["count"] ?? Costanti.PAGE_SIZE;
            var lista = (pagina < 0 ? passano : passano.Skip(pagina * quante).Take(quante)).ToList();

            if (task == Costanti.COUNT_TASK)
            {
                return new { Code = 0, Count = lista.Count };
            }
            return new { Code = 0, List = lista, Data = modello == Costanti.CLIENTE ? lista.Select(x => new { IdRef = (int)x["IdRef"], Data = x }) : null };
        }

        /// <summary>
        /// Una riga di BaseModelUpdates: IdRef 0 e' nuova, altrimenti cambia i campi mandati
        /// </summary>
        private static object Aggiorna(Dati dati, string modello, Tabella tabella, JObject modificata)
        {
            int idRef = (int)modificata["IdRef"];
            var campi = (JObject)modificata["Data"];
            var lista = tabella == null || tabella.Lista == null ? null : tabella.Lista(dati);
            if (lista == null)
            {
                return new { IdRef = idRef, ErrorType = 1, UserMessage = "Tabella in sola lettura" };
            }
            string rifiuto = modello == Costanti.CLIENTE ? dati.Rifiuto((string)campi["Username"], (string)campi["Email"], (string)campi["Password"], idRef) : null;
            if (rifiuto != null)
            {
                return new { IdRef = idRef, ErrorType = 1, UserMessage = rifiuto };
            }
            var riga = lista.Cast<Base>().FirstOrDefault(x => idRef != 0 && x.IdRef == idRef);
            if (riga == null && idRef != 0)
            {
                return new { IdRef = idRef, ErrorType = 1, UserMessage = "Riga sconosciuta" };
            }
            if (riga == null)
            {
                riga = (Base)Activator.CreateInstance(lista.GetType().GetGenericArguments()[0]);
                riga.IdRef = Dati.NuovoId(lista.Cast<Base>(), x => x.IdRef);
                lista.Add(riga);
            }
            Dati.Modifica(riga, campi);
            return new { riga.IdRef, ErrorType = 0 };
        }

        /// <summary>
        /// Un prodotto e' visibile nella rete quando lo e' il suo esercente
        /// </summary>
        private static JObject ConVisibileEsercente(Richiesta r, Articolo articolo)
        {
            var riga = JObject.FromObject(articolo, SERIALIZZATORE);
            riga["VisibileEsercente"] = r.Dati.Esercenti.Any(e => e.IdRef == articolo.IdEsercente && e.VisibileEsercente);
            return riga;
        }

        private static JToken Campo(JObject riga, string nome)
        {
            return nome == null ? null : riga.GetValue(nome, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// I filtri uno dopo l'altro, ciascuno unito ai precedenti con il suo Operator (o OperatorGroup per un gruppo)
        /// </summary>
        private static bool Passa(JObject riga, JArray filtri)
        {
            bool? esito = null;
            foreach (var filtro in filtri.OfType<JObject>())
            {
                var gruppo = filtro["Filters"] as JArray;
                bool valore = gruppo != null && gruppo.Count > 0 ? Passa(riga, gruppo) != ((bool?)filtro["NegateGroup"] == true) : Confronta(riga, filtro) != ((bool?)filtro["Negate"] == true);
                string operatore = gruppo != null && gruppo.Count > 0 && !string.IsNullOrEmpty((string)filtro["OperatorGroup"]) ? (string)filtro["OperatorGroup"] : (string)filtro["Operator"];
                esito = esito == null ? valore : string.Equals(operatore, Operatore.OR, StringComparison.OrdinalIgnoreCase) ? esito.Value || valore : esito.Value && valore;
            }
            return esito ?? true;
        }

        private static bool Confronta(JObject riga, JObject filtro)
        {
            var campo = Campo(riga, (string)filtro["FieldName"]);
            var valore = filtro["Value"];
            switch (((string)filtro["Comparer"] ?? Comparatore.EQUAL).Trim().ToUpperInvariant())
            {
                case Comparatore.IS_NULL:
                    return Testo(campo) == "";
                case Comparatore.IN:
                    var valori = valore is JArray ? valore.Select(Testo) : Testo(valore).Split(',').Select(s => s.Trim());
                    return valori.Any(v => Compara(campo, v) == 0);
                case Comparatore.LIKE:
                    return campo != null && Regex.IsMatch(Testo(campo), "^" + Regex.Escape(Testo(valore)).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                case Comparatore.NOT_EQUAL:
                case Comparatore.DIFFERENT:
                    return Compara(campo, valore) != 0;
                case Comparatore.MAX:
                    return campo != null && Compara(campo, valore) > 0;
                case Comparatore.MIN:
                    return campo != null && Compara(campo, valore) < 0;
                default:
                    return Compara(campo, valore) == 0;
            }
        }

        private static string Testo(JToken valore)
        {
            if (valore == null || valore.Type == JTokenType.Null)
            {
                return "";
            }
            if (valore.Type == JTokenType.Date)
            {
                return ((DateTime)valore).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (valore.Type == JTokenType.Boolean)
            {
                return (bool)valore ? "1" : "0";
            }
            var testo = Convert.ToString(((JValue)valore).Value, CultureInfo.InvariantCulture);
            return testo.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : testo.Equals("false", StringComparison.OrdinalIgnoreCase) ? "0" : testo;
        }

        /// <summary>
        /// Numeri come numeri, date come date, il resto come testo senza maiuscole; il vuoto viene prima
        /// </summary>
        private static int Compara(JToken a, JToken b)
        {
            string x = Testo(a), y = Testo(b);
            decimal nx, ny;
            DateTime dx, dy;
            if (x == "" || y == "")
            {
                return (x == "" ? 0 : 1) - (y == "" ? 0 : 1);
            }
            if (decimal.TryParse(x, NumberStyles.Number, CultureInfo.InvariantCulture, out nx) && decimal.TryParse(y, NumberStyles.Number, CultureInfo.InvariantCulture, out ny))
            {
                return nx.CompareTo(ny);
            }
            if (DateTime.TryParse(x, CultureInfo.InvariantCulture, DateTimeStyles.None, out dx) && DateTime.TryParse(y, CultureInfo.InvariantCulture, DateTimeStyles.None, out dy))
            {
                return dx.CompareTo(dy);
            }
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }
    }
}
