// Part of the stand-in for the network's backend (see Programma.cs): accounts, devices, versions.
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// Accessi, registrazione, profilo, recupero password, dispositivi, versioni e log
    /// </summary>
    public static class Account
    {
        public static void Registra(Dictionary<string, Func<Richiesta, object>> tasks)
        {
            tasks[Programma.Mobile(Costanti.LOGIN_MOBILE_TASK)] = Login;
            tasks[Programma.Mobile(Costanti.REGISTER_UTENTE_MOBILE_TASK)] = Registrazione;
            tasks[Programma.Mobile(Costanti.UPDATE_UTENTE_MOBILE_TASK)] = Aggiorna;
            tasks[Programma.Mobile(Costanti.GET_UTENTE_FROM_CODICE_MOBILE_TASK)] = DaCodice;
            tasks[Programma.Mobile(Costanti.IS_SELLER_MOBILE_TASK)] = r => r.Dati.Esercenti.Any(e => e.IdCliente == r.Intero("IdUtente"));
            tasks[Programma.Mobile(Costanti.SAVE_ANDROID_DEVICE_MOBILE_TASK)] = r => SalvaDispositivo(r, "ANDROID");
            tasks[Programma.Mobile(Costanti.SAVE_APPLE_DEVICE_MOBILE_TASK)] = r => SalvaDispositivo(r, "APPLE");
            tasks[Programma.Mobile(Costanti.SAVE_USER_DEVICE_MOBILE_TASK)] = SalvaUtenteDispositivo;
            tasks[Programma.Mobile(Costanti.GET_RESET_BADGE_MOBILE_TASK)] = AzzeraBadge;
            tasks[Programma.Mobile(Costanti.CHECK_VERSIONE_APP)] = ControllaVersione;
            tasks[Programma.Mobile(".log")] = r =>
            {
                r.Dati.Invia(r.Dati.EmailNetwork, "Log dell'app", r["log"]);
                return new Response<Aggiornamento> { result = true };
            };
            tasks[Costanti.OPTION_DATA_REC_PWD + "|" + Costanti.RECUPERO_PASSWORD_REQUEST] = RichiestaRecupero;
            tasks[Costanti.OPTION_DATA_REC_PWD + "|" + Costanti.RECUPERO_PASSWORD_CONFIRM] = r => new ResponseRecPwd { result = TokenValido(r) };
            tasks[Costanti.OPTION_DATA_REC_PWD + "|" + Costanti.RECUPERO_PASSWORD_COMPLETE] = CompletaRecupero;
        }

        public static ResponseLogin Accesso(Dati dati, Cliente cliente)
        {
            return new ResponseLogin { Result = true, Code = 0, Utente = dati.Pubblico(cliente), Saldi = dati.Saldo(cliente.IdRef) };
        }

        private static object Login(Richiesta r)
        {
            var tipo = (AccessType)r.Intero("Type");
            if (tipo == AccessType.Normal)
            {
                var cliente = r.Dati.Accedi(r["Username"], r["Password"]);
                if (cliente == null)
                {
                    return new ResponseLogin { Result = false, Code = 1, Error = "Username o password non validi" };
                }
                return Accesso(r.Dati, cliente);
            }

            var utente = r.Json<Cliente>("Utente") ?? new Cliente();
            string idSocial = tipo == AccessType.FaceBook ? utente.FacebookId : utente.AppleId;
            if (string.IsNullOrEmpty(idSocial))
            {
                idSocial = r["Username"];
            }
            var trovato = r.Dati.Clienti.FirstOrDefault(c => (tipo == AccessType.FaceBook ? c.FacebookId : c.AppleId) == idSocial);
            if (trovato == null)
            {
                trovato = utente;
                trovato.IdRef = Dati.NuovoId(r.Dati.Clienti, c => c.IdRef);
                trovato.Username = !string.IsNullOrEmpty(r["Username"]) ? r["Username"] : utente.Email;
                trovato.Password = Guid.NewGuid().ToString("N").Substring(0, 10);
                if (tipo == AccessType.FaceBook) trovato.FacebookId = idSocial; else trovato.AppleId = idSocial;
                r.Dati.Clienti.Add(trovato);
            }
            var risposta = Accesso(r.Dati, trovato);
            risposta.Utente.CleanPassword = trovato.Password;
            return risposta;
        }

        private static object Registrazione(Richiesta r)
        {
            var utente = r.Json<Cliente>("Utente") ?? new Cliente();
            string username = !string.IsNullOrWhiteSpace(utente.Username) ? utente.Username : utente.Email;
            string rifiuto = r.Dati.Rifiuto(username, utente.Email, utente.Password);
            if (rifiuto != null)
            {
                return new MobileUserResult { result = false, error = rifiuto };
            }
            utente.IdRef = Dati.NuovoId(r.Dati.Clienti, c => c.IdRef);
            utente.Username = username;
            utente.WebDataRegistrazione = DateTime.Now;
            r.Dati.Clienti.Add(utente);
            return new MobileUserResult { result = true, userId = utente.IdRef, username = username };
        }

        private static object Aggiorna(Richiesta r)
        {
            var campi = Newtonsoft.Json.Linq.JObject.Parse(r["Utente"]);
            var cliente = r.Dati.Cliente((int)campi["IdRef"]);
            if (cliente == null)
            {
                return new MobileUserResult { result = false, error = "Utente sconosciuto" };
            }
            string rifiuto = r.Dati.Rifiuto((string)campi["Username"], (string)campi["Email"], null, cliente.IdRef);
            if (rifiuto != null)
            {
                return new MobileUserResult { result = false, error = rifiuto };
            }
            Dati.Modifica(cliente, campi);
            return new MobileUserResult { result = true, userId = cliente.IdRef, username = cliente.Username, User = r.Dati.Pubblico(cliente) };
        }

        private static object DaCodice(Richiesta r)
        {
            var cliente = r.Dati.Clienti.FirstOrDefault(c => c.UltimoCodiceCarta == r["Username"] || c.Username == r["Username"]);
            if (cliente == null)
            {
                return new ResponseLogin { Result = false, Code = 1, Error = "Nessun cliente con questo codice" };
            }
            return Accesso(r.Dati, cliente);
        }

        private static object RichiestaRecupero(Richiesta r)
        {
            var cliente = r.Dati.Clienti.FirstOrDefault(c => c.Email == r["email"]);
            if (cliente == null)
            {
                return new ResponseRecPwd { result = false, message = "Email non registrata" };
            }
            string token = Random.Shared.Next(100000, 1000000).ToString();
            r.Dati.TokenRecupero[cliente.Email] = token;
            r.Dati.Invia(cliente.Email, "Recupero password", "Il codice per scegliere una nuova password è " + token);
            return new ResponseRecPwd { result = true, message = "Codice inviato per email" };
        }

        private static bool TokenValido(Richiesta r)
        {
            string token;
            return r.Dati.TokenRecupero.TryGetValue(r["email"], out token) && token == r["token"];
        }

        private static object CompletaRecupero(Richiesta r)
        {
            if (!TokenValido(r) || string.IsNullOrEmpty(r["password"]))
            {
                return new ResponseRecPwd { result = false, message = "Codice non valido" };
            }
            r.Dati.Clienti.First(c => c.Email == r["email"]).Password = r["password"];
            r.Dati.TokenRecupero.Remove(r["email"]);
            return new ResponseRecPwd { result = true, message = "Password cambiata" };
        }

        private static Dispositivo Dispositivo(Richiesta r, string brand)
        {
            var dispositivo = r.Dati.Dispositivi.FirstOrDefault(d => d.Token == r["devicetoken"] && d.Brand == brand);
            if (dispositivo == null)
            {
                dispositivo = new Dispositivo { Token = r["devicetoken"], Brand = brand };
                r.Dati.Dispositivi.Add(dispositivo);
            }
            return dispositivo;
        }

        private static object SalvaDispositivo(Richiesta r, string brand)
        {
            var dispositivo = Dispositivo(r, brand);
            dispositivo.IdDispositivo = r["deviceid"];
            dispositivo.Nome = r["devicename"];
            dispositivo.Modello = r["devicemodel"];
            dispositivo.Versione = r["deviceversion"];
            dispositivo.Badge = r.Intero("pushbadge");
            Console.WriteLine("[dispositivi] registrato " + brand + " " + dispositivo.Token + " (" + dispositivo.Nome + ", badge " + dispositivo.Badge + ")");
            return new ResponseRecPwd { result = true };
        }

        private static object SalvaUtenteDispositivo(Richiesta r)
        {
            Dispositivo(r, r["devicebrand"]).IdUtente = r.Intero("IdUtente");
            Console.WriteLine("[dispositivi] " + r["devicebrand"] + " " + r["devicetoken"] + " dell'utente " + r.Intero("IdUtente"));
            return new ResponseRecPwd { result = true };
        }

        private static object AzzeraBadge(Richiesta r)
        {
            foreach (var dispositivo in r.Dati.Dispositivi.Where(d => d.Token == r["devicetoken"] && d.Brand == r["devicebrand"]))
            {
                dispositivo.Badge = 0;
            }
            Console.WriteLine("[dispositivi] badge azzerato: " + r["devicebrand"] + " " + r["devicetoken"]);
            return new ResponseRecPwd { result = true };
        }

        private static object ControllaVersione(Richiesta r)
        {
            Version installata;
            Version.TryParse(r["AppVersion"], out installata);
            var nuova = r.Dati.Versioni.FirstOrDefault(v => v.Brand == r["AppBrand"] && (installata == null || Version.Parse(v.Versione) > installata));
            if (nuova == null)
            {
                return new Response<Aggiornamento> { result = false };
            }
            return new Response<Aggiornamento> { result = true, content = new Aggiornamento { Link = nuova.Link } };
        }
    }
}
