/*
 * Gives each test its own backend web app, loaded with fresh data on a port the OS picks, and
 * points the client library's base URL at it. The constructor starts the app and resets the static
 * login state. Dispose restores the previous base URL and stops the app.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DorberioServer;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace QuaveVan.Tests
{
    /// <summary>
    /// Ogni test parte con il backend stand-in appena caricato da dati.json, su una porta libera di 127.0.0.1
    /// </summary>
    public abstract class ConServer : IDisposable
    {
        protected readonly Dati Dati = Dati.Carica();
        private readonly WebApplication app;
        private readonly string baseUrl = Config.BaseUrl;

        /// <summary>
        /// La query di ogni richiesta arrivata al backend
        /// </summary>
        protected readonly List<string> Query = new List<string>();

        protected ConServer()
        {
            // Port 0 lets the OS choose. The real address is read from app.Urls only after
            // StartAsync has bound it.
            app = Programma.Crea(new[] { "--urls", "http://127.0.0.1:0" }, Dati);
            // The middleware records each request's query string and then passes the request on.
            // The lock guards the list against requests arriving at the same time.
            app.Use(async (contesto, prossimo) => { lock (Query) { Query.Add(contesto.Request.QueryString.Value); } await prossimo(); });
            app.StartAsync().GetAwaiter().GetResult();
            Config.BaseUrl = app.Urls.First() + "/index.php";
            // ClienteDAO keeps the logged-in user and the last error in static fields, which would
            // otherwise carry over from the previous test.
            ClienteDAO.User = null;
            ClienteDAO.error = null;
            ClienteDAO.errorID = 0;
        }

        protected static ConfigCliente Config
        {
            get { return ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData(); }
        }

        protected static async Task<Cliente> Accedi(string username = "mario", string password = "segreta1")
        {
            // The device token is derived from the username, and the platform is fixed to
            // "ANDROID".
            return await ClienteDAO.Login(username, password, "token-" + username, "ANDROID");
        }

        /// <summary>
        /// Per le chiamate che la libreria lancia senza attenderle
        /// </summary>
        protected void Attendi(Func<bool> condizione)
        {
            // Each check runs while holding the lock on Dati.
            Func<bool> vero = () => { lock (Dati) { return condizione(); } };
            var orologio = Stopwatch.StartNew();
            // Polls every 20 ms for at most 10 seconds. The final assert evaluates the condition
            // once more, so a condition that never becomes true fails the test.
            while (!vero() && orologio.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(20);
            }
            Assert.True(vero());
        }

        public void Dispose()
        {
            // The base URL is restored first so the shared configuration no longer points at a
            // port that is about to close.
            Config.BaseUrl = baseUrl;
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }
    }
}
