// Part of the stand-in for the network's backend (see Programma.cs): its in-memory data, loaded from dati.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
        public List<OperazioneServer> Operazioni { get; set; }
        public List<VenditaWeb> Vendite { get; set; }
        public List<Promozione> Promozioni { get; set; }
        public List<UtilizzoPromozione> UtilizziPromozioni { get; set; }
        public int OreLimiteRichiestaAnnullamento { get; set; }
        public List<PrenotazioneServer> Prenotazioni { get; set; }
        public List<PrenotazioneTipo> PrenotazioneTipi { get; set; }
        public List<ModalitaPagamentoPrenotazioni> ModalitaPagamento { get; set; }
        public List<LocationTipoServer> LocationTipi { get; set; }
        public List<LocationServer> Locations { get; set; }
        public List<EsercenteCategoria> EsercenteCategorie { get; set; }
        public List<CategoriaServer> ArticoloCategorie { get; set; }
        public List<Articolo> Articoli { get; set; }
        public List<Nazione> Nazioni { get; set; }
        public List<Regione> Regioni { get; set; }
        public List<Provincia> Province { get; set; }
        public List<Comune> Comuni { get; set; }
        public List<Genere> Generi { get; set; }
        public List<RecapitoTipo> RecapitoTipi { get; set; }
        public List<Recapito> Recapiti { get; set; }
        public List<ContenutoWebCategoria> ContenutoWebCategorie { get; set; }
        public List<ContenutoWeb> ContenutiWeb { get; set; }
        public List<Album> Album { get; set; }
        public List<Preferenza> ArticoliPreferiti { get; set; } = new List<Preferenza>();
        public List<Preferenza> EsercentiPreferiti { get; set; } = new List<Preferenza>();
        public List<Recensione> Recensioni { get; set; } = new List<Recensione>();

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

        /// <summary>
        /// Una copia da dare all'app, che la richiesta puo' completare senza toccare i dati
        /// </summary>
        public static T Copia<T>(object riga)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(riga, Programma.IMPOSTAZIONI), Programma.IMPOSTAZIONI);
        }

        public Cliente Accedi(string username, string password)
        {
            return Clienti.FirstOrDefault(c => c.Username == username && c.Password == password);
        }

        /// <summary>
        /// Perche' un cliente nuovo (idCliente 0) o la modifica di un cliente va rifiutata, null se no:
        /// un nuovo cliente senza email e password, o username o email gia' di un altro cliente
        /// </summary>
        public string Rifiuto(string username, string email, string password, int idCliente = 0)
        {
            if (idCliente == 0 && (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password)))
            {
                return "Email e password sono obbligatorie";
            }
            return Clienti.Any(c => c.IdRef != idCliente && ((!string.IsNullOrEmpty(username) && c.Username == username) || (!string.IsNullOrEmpty(email) && c.Email == email)))
                ? "Username o email già registrati" : null;
        }

        /// <summary>
        /// I campi mandati sostituiscono quelli della riga; la password solo quando non e' vuota
        /// </summary>
        public static void Modifica(object riga, JObject campi)
        {
            if (string.IsNullOrEmpty((string)campi["Password"]))
            {
                campi.Remove("Password");
            }
            campi.Remove("IdRef");
            JsonConvert.PopulateObject(campi.ToString(), riga, Programma.IMPOSTAZIONI);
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
            var copia = Copia<Cliente>(cliente);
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
        /// Visibile nella rete (prodotto network): con SyncNetwork il cliente chiede solo gli esercenti, e i loro prodotti, che lo sono
        /// </summary>
        public bool VisibileEsercente { get; set; }
        /// <summary>
        /// Orari di apertura settimanali per le prenotazioni
        /// </summary>
        public List<Orario> Orari { get; set; }
    }

    /// <summary>
    /// Una categoria di prodotti con i dati propri del backend
    /// </summary>
    public class CategoriaServer : ArticoloCategoria
    {
        public int? IdCategoria { get; set; }
        public int? IdEsercente { get; set; }
        public bool SchedaProdotto { get; set; }
    }

    /// <summary>
    /// Una prenotazione, con la location quando e' un turno del planner o di un corso
    /// </summary>
    public class PrenotazioneServer : PrenotazioneWeb
    {
        public int? IdLocation { get; set; }
    }

    public class LocationTipoServer : LocationTipo
    {
        public bool Corso { get; set; }
    }

    /// <summary>
    /// Una location con i suoi turni settimanali
    /// </summary>
    public class LocationServer : Location
    {
        public List<Orario> Turni { get; set; }
    }

    public class Album
    {
        public int Id { get; set; }
        public int IdCategoria { get; set; }
        public string Titolo { get; set; }
        public List<SPImage> Immagini { get; set; }
    }

    /// <summary>
    /// Un prodotto o un esercente tra i preferiti di un cliente
    /// </summary>
    public class Preferenza
    {
        public int IdCliente { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// La recensione di una riga di un ordine
    /// </summary>
    public class Recensione
    {
        public int IdVenditaProdotto { get; set; }
        public int IdArticolo { get; set; }
        public int IdCliente { get; set; }
        public float Voto { get; set; }
        public string Commento { get; set; }
        public DateTime Data { get; set; }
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

    /// <summary>
    /// Un acquisto presso un esercente, con il cliente che l'ha fatto
    /// </summary>
    public class OperazioneServer : OperazioneAcquisto
    {
        public int IdCliente { get; set; }
    }

    public class UtilizzoPromozione
    {
        public int IdPromozione { get; set; }
        public int IdCliente { get; set; }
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
