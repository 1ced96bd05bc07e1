// Stand-in for the network's backend (the Dorberio server), which cannot be had here.
// A small ASP.NET Core app on 127.0.0.1 that answers GET and POST on /index.php, choosing by
// `option` and `task`. Its data lives in memory, seeded at start from dati.json beside it, and
// every answer is computed from that data and from what the client sent, with the library's own
// model classes. Mails go to an outbox printed on the console (stand-in for the mail server),
// devices to a list (stand-in for the push service), and no payment is ever taken (stand-in for
// the payment service): orders stay unpaid.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuaveVan;

namespace DorberioServer
{
    public static class Programma
    {
        /// <summary>
        /// Come il backend scrive e legge il JSON: senza null, date yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static readonly JsonSerializerSettings IMPOSTAZIONI = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatString = "yyyy-MM-dd HH:mm:ss"
        };

        public static void Main(string[] args)
        {
            Crea(args, Dati.Carica()).Run();
        }

        public static WebApplication Crea(string[] args, Dati dati)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();

            var tasks = new Dictionary<string, Func<Richiesta, object>>();
            Account.Registra(tasks);
            Catalogo.Registra(tasks);
            Vendite.Registra(tasks);
            Prenotazioni.Registra(tasks);
            Preferiti.Registra(tasks);
            tasks[Costanti.GetSync()] = Sincronizzazione.Esegui;

            app.MapMethods("/index.php", new[] { "GET", "POST" }, async (HttpContext contesto) =>
            {
                var richiesta = await Richiesta.Leggi(contesto, dati);
                Func<Richiesta, object> task;
                if (!tasks.TryGetValue(richiesta.Option + "|" + richiesta.Task, out task) && !tasks.TryGetValue(richiesta.Option, out task))
                {
                    return Results.NotFound();
                }
                string risposta;
                lock (dati)
                {
                    risposta = JsonConvert.SerializeObject(task(richiesta), IMPOSTAZIONI);
                }
                return Results.Content(risposta, "application/json");
            });
            return app;
        }

        /// <summary>
        /// Chiave di un task mobile (option com_dorberio, task mobile.xxx)
        /// </summary>
        public static string Mobile(string task)
        {
            return Costanti.OPTION_DATA_MOBILE + "|" + Costanti.MODEL_MOBILE + task;
        }
    }
}
