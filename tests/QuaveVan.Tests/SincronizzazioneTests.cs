/*
 * Integration tests that drive the generic DorberioService.Execute call against the server fixture
 * inherited from ConServer. They cover reading all rows, filtered, ordered and paged reads, each
 * comparator, negated filter groups, lookup by sponsor code, login, registration and a wrong
 * digest. Expected ids and counts depend on the data the server serves. Tests that change static
 * settings (Config.SyncNetwork, Config.Digest) put them back in a finally block, so a failed
 * assertion cannot leak the changed value into later tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace QuaveVan.Tests
{
    public class SincronizzazioneTests : ConServer
    {
        /// <summary>
        /// Runs the filtered read on the "articolo" table and reduces the rows to their IdRef
        /// values in returned order, so assertions compare id sequences directly. Orderings and
        /// page are optional; the default page of -1 is used by every call except the paging
        /// checks.
        /// </summary>
        private static async Task<List<int>> Articoli(List<Filter> filtri, List<OrderFilter> ordini = null, int pagina = -1)
        {
            var articoli = (List<Articolo>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "articolo", typeof(Articolo), filtri, "", ordini, pagina);
            return articoli.Select(a => a.IdRef).ToList();
        }

        [Fact]
        public async Task LetturaDiTutteLeRigheEDiQuelleFiltrate()
        {
            // The unfiltered read returns all nine articles, the total the paging checks below
            // rely on.
            Assert.Equal(9, ((List<Articolo>)await DorberioService.Execute(Costanti.GET_ALL_TASK, "articolo", typeof(Articolo))).Count);
            // Both conditions are ANDed, and the descending price order is why the expected
            // sequence is 2 then 1 rather than ascending ids.
            Assert.Equal(new[] { 2, 1 }, await Articoli(new List<Filter> { Filter.InAnd("IdEsercente", Comparatore.EQUAL, "1"), Filter.InAnd("PrezzoIvato", Comparatore.MAX, "5") }, new List<OrderFilter> { OrderFilter.Desc("PrezzoIvato") }));
            // An InOr filter mixed with an InAnd one; the test expects exactly articles 6 and 7.
            Assert.Equal(new[] { 6, 7 }, await Articoli(new List<Filter> { Filter.InAnd("PrezzoIvato", Comparatore.MIN, "1"), Filter.InOr("IdEsercente", Comparatore.EQUAL, "3") }));
            // With no filters, page 0 holds all nine rows and page 1 is empty, so the page size is
            // at least nine.
            Assert.Equal(9, (await Articoli(new List<Filter>(), null, 0)).Count);
            Assert.Empty(await Articoli(new List<Filter>(), null, 1));

            // Ordering by Nome ascending makes the seven category names come back alphabetically.
            var categorie = (List<ArticoloCategoria>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "articolocategoria", typeof(ArticoloCategoria), new List<Filter>(), "", new List<OrderFilter> { OrderFilter.Asc("Nome") });
            Assert.Equal(new[] { "Alimentari", "Bevande", "Formati", "Impasti", "Olio", "Pizze", "Trattamenti" }, categorie.Select(c => c.Nome));
            // LIKE takes an SQL-style pattern; "%a" is expected to match merchants 1 and 2.
            var esercenti = (List<Esercente>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "esercente", typeof(Esercente), new List<Filter> { Filter.InAnd("NomeNegozio", Comparatore.LIKE, "%a") });
            Assert.Equal(new[] { 1, 2 }, esercenti.Select(e => e.IdRef));
        }

        [Fact]
        public async Task OgniComparatoreNegazioniEGruppi()
        {
            Assert.Equal(new[] { 1, 2 }, await Articoli(new List<Filter> { Filter.InAnd("Nome", Comparatore.LIKE, "pizza%") }));
            // NOT_EQUAL and DIFFERENT are both exclusions here; together they remove merchants 1
            // and 3, leaving 4, 5 and 7.
            Assert.Equal(new[] { 4, 5, 7 }, await Articoli(new List<Filter> { Filter.InAnd("IdEsercente", Comparatore.NOT_EQUAL, "1"), Filter.InAnd("IdEsercente", Comparatore.DIFFERENT, "3") }));
            // IN needs a ListFilter carrying an int list instead of a string value.
            Assert.Equal(new[] { 1, 3, 5 }, await Articoli(new List<Filter> { ListFilter.InAnd("IdRef", Comparatore.IN, new List<int> { 1, 3, 5 }) }));
            // The same IS_NULL comparator with the extra true argument selects 8 and 9, while the
            // plain form below selects 6 and 7.
            Assert.Equal(new[] { 8, 9 }, await Articoli(new List<Filter> { Filter.InAnd("IdArticolo", Comparatore.IS_NULL, "", true) }));
            Assert.Equal(new[] { 6, 7 }, await Articoli(new List<Filter> { Filter.InAnd("Disponibilita", Comparatore.IS_NULL) }));
            // The inner group (offer price MIN 7 OR id 2) is negated with NegateGroup, then ANDed
            // with Prenotabile = 1; only article 6 passes both.
            Assert.Equal(new[] { 6 }, await Articoli(new List<Filter>
            {
                Filter.InAnd("Prenotabile", Comparatore.EQUAL, "1"),
                new Filter { OperatorGroup = Operatore.AND, NegateGroup = true, Filters = new[] { Filter.InAnd("PrezzoOffertaIvato", Comparatore.MIN, "7"), Filter.InOr("IdRef", Comparatore.EQUAL, "2") } }
            }));
        }

        [Fact]
        public async Task EsclusioniEVisibileEsercenteSenzaSyncNetwork()
        {
            // Category 6 is never returned and seven remain, so excluded rows are dropped even
            // with no filter.
            var categorie = (List<ArticoloCategoria>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "articolocategoria", typeof(ArticoloCategoria), new List<Filter>());
            Assert.DoesNotContain(categorie, c => c.IdRef == 6);
            Assert.Equal(7, categorie.Count);
            var esercenti = (List<Esercente>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "esercente", typeof(Esercente), new List<Filter>());
            Assert.Equal(new[] { 1, 2 }, esercenti.Select(e => e.IdRef));

            Assert.Equal(new[] { 4, 5, 7 }, await Articoli(new List<Filter> { Filter.InAnd("VisibileEsercente", Comparatore.EQUAL, "1"), Filter.InAnd("IdEsercente", Comparatore.EQUAL, "2") }));
            var visibili = new List<Filter> { Filter.InAnd("VisibileEsercente", Comparatore.EQUAL, "1") };
            // Each call gets its own copy of the list; visibili itself is reused unchanged inside
            // the try block.
            esercenti = (List<Esercente>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "esercente", typeof(Esercente), new List<Filter>(visibili));
            Assert.Equal(new[] { 1, 2 }, esercenti.Select(e => e.IdRef));
            // Config.SyncNetwork is static, so it is reset in finally. With it on, the same
            // visibility filter gives a different article set and only merchant 1.
            Config.SyncNetwork = true;
            try
            {
                Assert.Equal(new[] { 1, 2, 3, 6, 8, 9 }, await Articoli(visibili));
                esercenti = (List<Esercente>)await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, "esercente", typeof(Esercente), new List<Filter>(visibili));
                Assert.Equal(new[] { 1 }, esercenti.Select(e => e.IdRef));
            }
            finally
            {
                Config.SyncNetwork = false;
            }
        }

        [Fact]
        public async Task ClienteDalCodiceSponsor()
        {
            // The sponsor code resolves to client 2 with Password left null; an unknown code
            // yields null instead of throwing.
            var giulia = await ClienteDAO.PrendiIncaricatoByCodice("SPGIULIA");
            Assert.Equal(2, giulia.IdRef);
            Assert.Equal("Giulia", giulia.Nome);
            Assert.Null(giulia.Password);
            Assert.Null(await ClienteDAO.PrendiIncaricatoByCodice("NESSUNO"));
        }

        [Fact]
        public async Task LoginERegistrazioneConLaChiamataGenerica()
        {
            // Login reads credentials from the static Variabili fields and stores the result in
            // ClienteDAO.User.
            Variabili.Username = "giulia";
            Variabili.Password = "pizza2024";
            await DorberioService.Execute(Costanti.LOGIN, Costanti.CLIENTE, typeof(Cliente));
            Assert.Equal(2, ClienteDAO.User.IdRef);
            Assert.True(ClienteDAO.User.IsEsercente);
            // A wrong password leaves ClienteDAO.User null instead of keeping the previous user.
            Variabili.Password = "sbagliata";
            await DorberioService.Execute(Costanti.LOGIN, Costanti.CLIENTE, typeof(Cliente));
            Assert.Null(ClienteDAO.User);

            // Registration goes through UPDATES_TASK with the serialized BaseModelUpdates JSON as
            // the fifth argument.
            string nuovo = JsonConvert.SerializeObject(new BaseModelUpdates<Cliente> { Data = new List<BaseModel<Cliente>> { new BaseModel<Cliente> { Data = new Cliente { Username = "paolo", Email = "paolo@example.com", Password = "pw-paolo" } } } });
            await DorberioService.Execute(Costanti.UPDATES_TASK, Costanti.CLIENTE, typeof(Cliente), null, nuovo);
            Assert.Equal(0, ClienteDAO.errorID);
            Assert.Equal("pw-paolo", Dati.Clienti.Single(c => c.Username == "paolo").Password);

            // Sending the same payload again sets errorID 6 with the duplicate message, and the
            // client count stays at 4.
            await DorberioService.Execute(Costanti.UPDATES_TASK, Costanti.CLIENTE, typeof(Cliente), null, nuovo);
            Assert.Equal(6, ClienteDAO.errorID);
            Assert.Equal("Username o email già registrati", ClienteDAO.error);
            Assert.Equal(4, Dati.Clienti.Count);
        }

        [Fact]
        public async Task ConUnDigestSbagliatoNonTornaNulla()
        {
            string digest = Config.Digest;
            Config.Digest = "sbagliato";
            try
            {
                Assert.Null(await DorberioService.Execute(Costanti.GET_ALL_TASK, "articolo", typeof(Articolo)));
                Variabili.Username = "giulia";
                Variabili.Password = "pizza2024";
                // User is set to a non-null value first, so the null assertion proves the failed
                // login cleared it.
                ClienteDAO.User = new Cliente();
                await DorberioService.Execute(Costanti.LOGIN, Costanti.CLIENTE, typeof(Cliente));
                Assert.Null(ClienteDAO.User);
            }
            finally
            {
                Config.Digest = digest;
            }
        }
    }
}
