using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// I dati del backend, in memoria, caricati da dati.json
    /// </summary>
    public class Dati
    {
        public string Digest { get; set; }
        public string EmailNetwork { get; set; }
        public DBConfigurazione Configurazione { get; set; }
        public List<VersioneApp> Versioni { get; set; }
        public List<Cliente> Clienti { get; set; }
        public List<EsercenteServer> Esercenti { get; set; }
        public List<Movimento> Movimenti { get; set; }

        public List<Mail> Posta = new List<Mail>();
        public List<Dispositivo> Dispositivi = new List<Dispositivo>();
        public Dictionary<string, string> TokenRecupero = new Dictionary<string, string>();

        public static Dati Carica(string percorso = null)
        {
            return JsonConvert.DeserializeObject<Dati>(File.ReadAllText(percorso ?? Path.Combine(AppContext.BaseDirectory, "dati.json")));
        }

        public static int NuovoId<T>(IEnumerable<T> righe, Func<T, int> id)
        {
            return righe.Select(id).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>
        /// Stand-in del server di posta: la mail resta nella posta in uscita e si vede sulla console
        /// </summary>
        public void Invia(string destinatario, string oggetto, string testo)
        {
            Posta.Add(new Mail { Destinatario = destinatario, Oggetto = oggetto, Testo = testo });
            Console.WriteLine("[posta] a " + destinatario + ": " + oggetto + Environment.NewLine + testo);
        }

        public Cliente Cliente(int idCliente)
        {
            return Clienti.FirstOrDefault(c => c.IdRef == idCliente);
        }

        /// <summary>
        /// Il cliente come lo vede l'app: senza password, con IsEsercente
        /// </summary>
        public Cliente Pubblico(Cliente cliente)
        {
            var copia = JsonConvert.DeserializeObject<Cliente>(JsonConvert.SerializeObject(cliente, Programma.IMPOSTAZIONI), Programma.IMPOSTAZIONI);
            copia.Password = null;
            copia.IsEsercente = Esercenti.Any(e => e.IdCliente == cliente.IdRef);
            return copia;
        }

        public decimal SommaMovimenti(int idCliente, string tipo, bool contabile, int? idEsercente = null)
        {
            return Movimenti.Where(m => m.IdCliente == idCliente && m.Tipo == tipo && (contabile || !m.Contabile) && (idEsercente == null || m.IdEsercente == idEsercente)).Sum(m => m.Importo);
        }

        public SaldoCliente Saldo(int idCliente)
        {
            return new SaldoCliente
            {
                SaldoWallet = SommaMovimenti(idCliente, Movimento.WALLET, false),
                SaldoWalletContabile = SommaMovimenti(idCliente, Movimento.WALLET, true),
                SaldoMonetaComplementare = SommaMovimenti(idCliente, Movimento.MONETA_COMPLEMENTARE, false),
                SaldoMonetaComplementareContabile = SommaMovimenti(idCliente, Movimento.MONETA_COMPLEMENTARE, true),
                SaldoFidelity = SommaMovimenti(idCliente, Movimento.FIDELITY, false),
                SaldoCashback = Movimenti.Where(m => m.IdCliente == idCliente && m.Tipo == Movimento.CASHBACK).Select(m => m.IdEsercente.Value).Distinct()
                    .Select(id => new CashBackEsercente
                    {
                        IdEsercente = id,
                        NomeEsercente = Esercenti.First(e => e.IdRef == id).NomeNegozio,
                        CashBack = SommaMovimenti(idCliente, Movimento.CASHBACK, false, id),
                        CashBackContabile = SommaMovimenti(idCliente, Movimento.CASHBACK, true, id)
                    }).ToList()
            };
        }
    }

    /// <summary>
    /// Un esercente con i dati propri del backend
    /// </summary>
    public class EsercenteServer : Esercente
    {
        public bool Abbonato { get; set; }
        public bool AccettaPrenotazioni { get; set; }
        public bool Vende { get; set; }
        /// <summary>
        /// Orari di apertura settimanali per le prenotazioni
        /// </summary>
        public List<Orario> Orari { get; set; }
    }

    public class Orario
    {
        /// <summary>
        /// Giorni della settimana (0 domenica); vuoto: tutti
        /// </summary>
        public List<int> Giorni { get; set; }
        public string Inizio { get; set; }
        public string Fine { get; set; }
        public int MinUsers { get; set; }
        public int MaxUsers { get; set; }

        public bool ValeIl(DateTime giorno)
        {
            return Giorni == null || Giorni.Count == 0 || Giorni.Contains((int)giorno.DayOfWeek);
        }

        public DateTime Alle(DateTime giorno, string ora)
        {
            return giorno.Date + TimeSpan.Parse(ora);
        }
    }

    /// <summary>
    /// Un movimento di wallet, moneta complementare, punti fidelity o cashback;
    /// contabile: registrato ma non ancora disponibile
    /// </summary>
    public class Movimento
    {
        public const string WALLET = "Wallet";
        public const string MONETA_COMPLEMENTARE = "MonetaComplementare";
        public const string FIDELITY = "Fidelity";
        public const string CASHBACK = "CashBack";

        public int IdCliente { get; set; }
        public string Tipo { get; set; }
        public int? IdEsercente { get; set; }
        public decimal Importo { get; set; }
        public bool Contabile { get; set; }
        public DateTime Data { get; set; }
    }

    public class VersioneApp
    {
        public string Brand { get; set; }
        public string Versione { get; set; }
        public string Link { get; set; }
    }

    public class Mail
    {
        public string Destinatario { get; set; }
        public string Oggetto { get; set; }
        public string Testo { get; set; }
    }

    /// <summary>
    /// Stand-in del servizio push: i dispositivi registrati, nessuna notifica parte
    /// </summary>
    public class Dispositivo
    {
        public string Token { get; set; }
        public string Brand { get; set; }
        public string IdDispositivo { get; set; }
        public string Nome { get; set; }
        public string Modello { get; set; }
        public string Versione { get; set; }
        public int Badge { get; set; }
        public int? IdUtente { get; set; }
    }
}
