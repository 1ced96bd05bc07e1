/*
 * Exercises the account calls of ClienteDAO and DorberioService against the server data in Dati:
 * password, social and Apple login, registration, profile update, password recovery, card lookup,
 * push-device registration and the update check. Each test drives a client call and then checks
 * both what the client keeps (ClienteDAO.User, errorID, error, Variabili) and what changed on the
 * server side. Effects of calls that are not awaited, such as device rows and outgoing mail, are
 * checked by passing Attendi a condition on Dati.
 */
using System.Linq;
using System.Threading.Tasks;
using QuaveVan.Resx;
using Xunit;

namespace QuaveVan.Tests
{
    public class AccountTests : ConServer
    {
        [Fact]
        public async Task LoginConPasswordRegistraIlDispositivoDelCliente()
        {
            var utente = await ClienteDAO.Login("mario", "segreta1", "tok-mario", "ANDROID");

            // A password login gives back the same object that becomes ClienteDAO.User, with the
            // password removed, and also links the device token and brand to client 1.
            Assert.Equal(1, utente.IdRef);
            Assert.Same(utente, ClienteDAO.User);
            Assert.Null(utente.Password);
            Attendi(() => Dati.Dispositivi.Any(d => d.Token == "tok-mario" && d.Brand == "ANDROID" && d.IdUtente == 1));
        }

        [Fact]
        public async Task LoginErratoLasciaLErroreDelServerOQuelloDiRete()
        {
            await ClienteDAO.Login("mario", "sbagliata", "tok", "ANDROID");
            Assert.Equal(1, ClienteDAO.errorID);
            Assert.Equal("Username o password non validi", ClienteDAO.error);
            Assert.Null(ClienteDAO.User);

            // Nothing is expected to listen on port 1 of the loopback address, so this login fails
            // on the network even with the right password, and error switches from the server's
            // text to AppResources.ErrorServerMessage.
            Config.BaseUrl = "http://127.0.0.1:1/index.php";
            await ClienteDAO.Login("mario", "segreta1", "tok", "ANDROID");
            Assert.Equal(AppResources.ErrorServerMessage, ClienteDAO.error);
            Assert.False(string.IsNullOrEmpty(ClienteDAO.error));
        }

        [Fact]
        public async Task LoginFacebookEAppleCreanoIlClienteUnaVoltaSola()
        {
            var nuovo = new Cliente { Nome = "Sara", Email = "sara@example.com", FacebookId = "fb-sara" };
            // The same social login is sent twice, so the second call must find the client made by
            // the first instead of adding another.
            var primo = await ClienteDAO.Login("sara", nuovo, "APPLE", "tok-sara");
            var secondo = await ClienteDAO.Login("sara", nuovo, "APPLE", "tok-sara");

            Assert.True(primo.Result);
            Assert.Equal(primo.Utente.IdRef, secondo.Utente.IdRef);
            // The fixed ids 4 and then 5 follow the seeded clients, the highest of which is 3, as
            // the recovery test shows. The password the social login leaves in Variabili.Password
            // then works for a plain login with the same username.
            Assert.Equal(4, primo.Utente.IdRef);
            Assert.Equal(primo.Utente.CleanPassword, Variabili.Password);
            Assert.Equal(4, (await ClienteDAO.Login("sara", Variabili.Password, "tok-sara", "APPLE")).IdRef);

            // The first Apple login, with an email, creates client 5 with the email as username.
            // The second, with only the AppleId, must match that same client.
            var apple = await ClienteDAO.LoginApple("", new Cliente { Email = "ada@example.com", AppleId = "apple-ada" }, "ANDROID", "tok-ada");
            Assert.Equal(5, apple.Utente.IdRef);
            Assert.Equal(5, (await ClienteDAO.LoginApple("", new Cliente { AppleId = "apple-ada" }, "ANDROID", "tok-ada")).Utente.IdRef);
            Assert.Equal("ada@example.com", Dati.Cliente(5).Username);
            Attendi(() => Dati.Dispositivi.Any(d => d.Token == "tok-ada" && d.IdUtente == 5));
        }

        [Fact]
        public async Task RegistrazioneLasciaIlClienteConnessoERifiutaUnaEmailPresa()
        {
            // This is cleared first, so the later check proves that registration itself sets
            // Login.
            Variabili.Login = false;
            await ClienteDAO.Registrazione(new Cliente { Nome = "Elena", Email = "elena@example.com", Password = "pw-elena" }, "ANDROID", "tok-elena");

            Assert.Equal(0, ClienteDAO.errorID);
            Assert.Equal("elena@example.com", ClienteDAO.User.Username);
            Assert.True(Variabili.Login);
            Attendi(() => Dati.Dispositivi.Any(d => d.Token == "tok-elena" && d.IdUtente == ClienteDAO.User.IdRef));

            // This email belongs to a seeded client, so registration is refused with errorID 10. A
            // client with no password gets the same code.
            await ClienteDAO.Registrazione(new Cliente { Username = "altro", Email = "mario.rossi@example.com", Password = "x" }, "ANDROID", "tok");
            Assert.Equal(10, ClienteDAO.errorID);
            Assert.Equal("Username o email già registrati", ClienteDAO.error);

            await ClienteDAO.Registrazione(new Cliente { Username = "senzapassword", Email = "nuova@example.com" }, "ANDROID", "tok");
            Assert.Equal(10, ClienteDAO.errorID);
        }

        [Fact]
        public async Task AggiornamentoDelProfilo()
        {
            var utente = await Accedi();
            utente.Cognome = "Rossini";
            // An empty password leaves the stored one as it was, which the check on Dati below
            // confirms. A non-empty one replaces it and is copied into Variabili.Password.
            utente.Password = "";
            var aggiornato = await DorberioService.UpdateUtente(utente);

            Assert.Equal("Rossini", aggiornato.Cognome);
            var copia = Cliente.JsonToCliente(Cliente.ClienteToJson(aggiornato));
            Assert.Equal("Rossini", copia.Cognome);
            // WebAttivo comes back null after the JSON round trip, and truncated JSON yields null.
            Assert.Null(copia.WebAttivo);
            Assert.Null(Cliente.JsonToCliente("{\"Nome\": \"Mario\", \"Cognome\": "));
            Assert.Equal("segreta1", Dati.Cliente(1).Password);

            utente.Password = "nuova-pw";
            await DorberioService.UpdateUtente(utente);
            Assert.Equal("nuova-pw", Variabili.Password);
            Assert.Equal(1, (await Accedi("mario", "nuova-pw")).IdRef);

            await DorberioService.UpdateUtente(new Cliente { IdRef = 99, Nome = "Nessuno" });
            Assert.Equal(10, ClienteDAO.errorID);
            Assert.Equal("Utente sconosciuto", ClienteDAO.error);
        }

        [Fact]
        public async Task RecuperoPasswordConIlCodiceArrivatoPerEmail()
        {
            Assert.False((await ClienteDAO.RecuperaPassword("nessuno@example.com")).result);
            Assert.True((await ClienteDAO.RecuperaPassword("luca@example.com")).result);
            // The recovery code is taken as the last word of the latest mail sent to that address.
            string token = Dati.Posta.Last(m => m.Destinatario == "luca@example.com").Testo.Split(' ').Last();

            Assert.False((await ClienteDAO.InviaToken("luca@example.com", "000000")).result);
            Assert.True((await ClienteDAO.InviaToken("luca@example.com", token)).result);
            Assert.True((await ClienteDAO.InvioPassword("ricordata", "luca@example.com", token)).result);
            // The same code is refused on a second use, so it works only once.
            Assert.False((await ClienteDAO.InvioPassword("ancora", "luca@example.com", token)).result);

            Assert.Equal(3, (await Accedi("luca", "ricordata")).IdRef);
            ClienteDAO.User = null;
            Assert.Null(await Accedi("luca", "verdi!"));
        }

        [Fact]
        public async Task ClienteDalCodiceEControlloEsercente()
        {
            var trovato = await DorberioService.GetUtenteFromCodice("CARD0003");
            Assert.True(trovato.Result);
            Assert.Equal("Luca", trovato.Utente.Nome);
            // CARD0003 belongs to client 3, whose seeded wallet balance is 5. An unknown card
            // gives Result false with Code 1.
            Assert.Equal(5m, trovato.Saldi.SaldoWallet);

            var nessuno = await DorberioService.GetUtenteFromCodice("CARD9999");
            Assert.False(nessuno.Result);
            Assert.Equal(1, nessuno.Code);

            Assert.True(await DorberioService.IsSeller(2));
            Assert.False(await DorberioService.IsSeller(1));
        }

        [Fact]
        public void RegistrazioneDeiDispositiviPerLeNotifiche()
        {
            DorberioService.RegisterToPushServiceAndroid("tok-a", "id-a", "Pixel", "Pixel 9", "16");
            DorberioService.RegisterToPushServiceApple("tok-i", "id-i", "iPhone", "iPhone 17", "26", 3);
            // The registration calls are not awaited, so their rows are checked through Attendi.
            // Exactly two devices with a model must exist, the two registered here; the Apple
            // call's last argument becomes Badge.
            Attendi(() => Dati.Dispositivi.Count(d => d.Modello != null) == 2);
            Assert.Equal(3, Dati.Dispositivi.Single(d => d.Token == "tok-i").Badge);

            DorberioService.RegisterUserToPushServiceApple("tok-i", 1);
            DorberioService.RegisterUserToPushServiceAndroid("tok-a", 3);
            // Resetting by token and platform must bring Badge back to 0 once the earlier user
            // links have landed.
            DorberioService.ResetBadgeCount("tok-i", "APPLE");
            Attendi(() => Dati.Dispositivi.Single(d => d.Token == "tok-i").IdUtente == 1 && Dati.Dispositivi.Single(d => d.Token == "tok-a").IdUtente == 3);
            Attendi(() => Dati.Dispositivi.Single(d => d.Token == "tok-i").Badge == 0);
        }

        [Fact]
        public async Task AggiornamentoDellAppELogDiSupporto()
        {
            // Version 2.0.5 gets result true and a download link, while 2.3.0 gets false and no
            // content.
            var vecchia = await DorberioService.ControllaAggiornamento("ANDROID", "2.0.5");
            Assert.True(vecchia.result);
            Assert.Equal("https://example.com/quavevan.apk", vecchia.content.Link);

            var attuale = await DorberioService.ControllaAggiornamento("ANDROID", "2.3.0");
            Assert.False(attuale.result);
            Assert.Null(attuale.content);

            DorberioService.InvioEmail("errore nella schermata ordini");
            Attendi(() => Dati.Posta.Any(m => m.Testo == "errore nella schermata ordini"));
        }
    }
}
