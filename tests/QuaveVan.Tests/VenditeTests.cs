/*
 * Integration tests for the sales flow on the ConServer fixture, each starting with Accedi. A cart
 * is built from copies of served articles and priced with InitVenditaWeb. It is then checked out,
 * and the resulting sale is read back, its balances checked and its cancellation requested.
 * Rejected orders are checked to leave sales, stock and wallet unchanged. Further tests cover
 * wallet, cashback and complementary-currency balances, paged movements, online transactions and
 * promotion queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorberioServer;
using Xunit;

namespace QuaveVan.Tests
{
    public class VenditeTests : ConServer
    {
        /// <summary>
        /// Copies the served article into a new Acquisto with Dati.Copia and sets the quantity, so
        /// cart edits do not touch the fetched article.
        /// </summary>
        private static async Task<Acquisto> NelCarrello(int idArticolo, int num)
        {
            var acquisto = Dati.Copia<Acquisto>(await DorberioService.GetArticolo(idArticolo));
            acquisto.Num = num;
            return acquisto;
        }

        /// <summary>
        /// The order always belongs to user and client 1, uses the static cart in
        /// Variabili.acquisti, and spends the given wallet amount.
        /// </summary>
        private static VenditaWebOrdine Ordine(decimal wallet = 0)
        {
            return new VenditaWebOrdine { IdUtente = 1, Carrello = Variabili.acquisti, Vendita = new VenditaWeb { IdCliente = 1, WalletUtilizzati = wallet, NomeDestinatario = "Mario Rossi" } };
        }

        [Fact]
        public async Task AcquistoDalCarrelloAllOrdine()
        {
            await Accedi();
            Variabili.acquisti = new List<Acquisto> { await NelCarrello(1, 2), await NelCarrello(4, 1) };
            // The formatted total uses a comma decimal separator and equals the order total 32
            // (goods 25 plus shipping 7) asserted below.
            Assert.Equal("32,00 €", Variabili.GetTotalePrezzoAcquisti(AcquistoData.Instance.GetData()));
            // Adding to the copy's Incaricati leaves the original empty, so the copy constructor
            // does not share that list.
            new Acquisto(Variabili.acquisti[0]).Incaricati.Add(new Incaricato { Nome = "Luca" });
            Assert.Empty(Variabili.acquisti[0].Incaricati);

            var conto = await DorberioService.InitVenditaWeb(1, Variabili.acquisti);
            Assert.Equal(25m, conto.Totale);
            Assert.Equal(7m, conto.Spedizione);
            Assert.Equal(32m, conto.TotaleOrdine);
            Assert.Equal(new[] { 1.30m, 0.36m }, conto.CashBackEsercenti.Select(c => c.CashBack));
            // Wallet can cover the whole order of 32, while complementary currency is capped at
            // 25, the goods total without shipping.
            Assert.Equal(32m, conto.WalletUtilizzabile);
            Assert.Equal(25m, conto.MonetaComplementareUtilizzabile);

            // Spending 10 from the wallet leaves 32 - 10 = 22 to pay, hence DaPagare is true.
            var esito = await DorberioService.CheckOutVenditaWeb(Ordine(10));
            Assert.True(esito.Result);
            Assert.Equal(22m, esito.TotaleDaPagare);
            Assert.True(esito.DaPagare);

            var vendita = (await DorberioService.GetVendite()).First();
            Assert.Equal(esito.IdOrdine, vendita.IdRef);
            Assert.Equal(new[] { "Pizza Margherita", "Olio extravergine 1 l" }, vendita.Articoli.Select(a => a.Nome));
            Assert.Equal("Non pagato", vendita.StatoPagamentoNome);
            Assert.Equal(32m, (await DorberioService.GetVendita(esito.IdOrdine)).Totale);
            Assert.Equal(32m, await DorberioService.GetTotaleVendita(esito.IdOrdine));
            Assert.Equal("000002000001", ClienteDAO.GetCodiceVenditaWeb(vendita));
            // Wallet balance falls from 40 to 30 by the 10 spent; stock of article 1 is 48 after
            // the two units ordered.
            Assert.Equal(30m, (await DorberioService.GetSaldoCliente(1)).SaldoWallet);
            Assert.Equal(48m, Dati.Articoli.Single(a => a.IdRef == 1).Disponibilita);
            // Accounted cashback for merchant 1 goes from 10 to 11.3, adding the 1.30 computed for
            // this order.
            Assert.Equal(11.3m, (await DorberioService.GetSaldoCliente(1)).SaldoCashback.Single(c => c.IdEsercente == 1).CashBackContabile);

            // A cancellation request succeeds once; repeating it on the same order, or asking for
            // unknown order 99, fails.
            Assert.True((await DorberioService.RichiediAnnullamentoVendita(esito.IdOrdine)).result);
            Assert.False((await DorberioService.RichiediAnnullamentoVendita(esito.IdOrdine)).result);
            Assert.False((await DorberioService.RichiediAnnullamentoVendita(99)).result);
            Assert.Equal("Richiesta di annullamento", (await DorberioService.GetVendita(esito.IdOrdine)).StatoVendita);
        }

        [Fact]
        public async Task OrdineRifiutatoSenzaToccareDatiESaldo()
        {
            await Accedi();
            Variabili.acquisti = new List<Acquisto> { await NelCarrello(3, 3) };
            // Three units exceed the two in stock for article 3, so checkout fails with the
            // availability message.
            var esito = await DorberioService.CheckOutVenditaWeb(Ordine());
            Assert.False(esito.Result);
            Assert.Equal("Disponibilità insufficiente: Birra artigianale", esito.Error);

            Variabili.acquisti = new List<Acquisto> { await NelCarrello(6, 1) };
            Assert.False((await DorberioService.CheckOutVenditaWeb(Ordine())).Result);

            Variabili.acquisti = new List<Acquisto> { await NelCarrello(1, 10) };
            // A wallet amount of 45 exceeds the 40 balance asserted below; the order is rejected.
            Assert.False((await DorberioService.CheckOutVenditaWeb(Ordine(45))).Result);
            // After three rejections there is still one sale, and stock and wallet are unchanged.
            Assert.Single(Dati.Vendite);
            Assert.Equal(2m, Dati.Articoli.Single(a => a.IdRef == 3).Disponibilita);
            Assert.Equal(40m, (await DorberioService.GetSaldoCliente(1)).SaldoWallet);

            // A valid order still succeeds, so the earlier rejections left nothing behind that
            // blocks checkout.
            Variabili.acquisti = new List<Acquisto> { await NelCarrello(5, 2) };
            Assert.True((await DorberioService.CheckOutVenditaWeb(Ordine())).Result);
        }

        [Fact]
        public async Task WalletMonetaComplementareETransazioni()
        {
            await Accedi();
            var saldo = await DorberioService.GetSaldoCliente(1);
            Assert.Equal(new[] { 40m, 40m, 25m, 30m, 120m }, new[] { saldo.SaldoWallet, saldo.SaldoWalletContabile, saldo.SaldoMonetaComplementare, saldo.SaldoMonetaComplementareContabile, saldo.SaldoFidelity });
            Assert.Equal(new[] { 8m, 4m }, saldo.SaldoCashback.Select(c => c.CashBack));
            Assert.Equal(new[] { 10m, 4m }, saldo.SaldoCashback.Select(c => c.CashBackContabile));

            Assert.Equal(new[] { "Bottega Toscana", "Pizzeria Da Giulia" }, (await DorberioService.GetTransazioniMonetaComplementare(0)).Select(o => o.Esercente));
            // Adds 25 complementary-currency movements, one per day, to overflow the first page.
            for (int i = 1; i <= 25; i++)
            {
                Dati.Movimenti.Add(new Movimento { IdCliente = 1, Tipo = Movimento.MONETA_COMPLEMENTARE, Importo = 1, Data = new DateTime(2026, 4, 1).AddDays(i) });
            }
            // Page 0 holds 20 entries, newest first. Page 1 starts with the five oldest added
            // ones, so skipping five reaches the earlier movements 5, -5 and 30.
            var prima = await DorberioService.GetMovimentiMonetaComplementare(0);
            Assert.Equal(20, prima.Count);
            Assert.Equal(new DateTime(2026, 4, 26), prima[0].Data);
            Assert.Equal(new[] { 5m, -5m, 30m }, (await DorberioService.GetMovimentiMonetaComplementare(1)).Skip(5).Select(m => m.MonetaComplementare));

            // The parts 12 + 5 + 3 + 0 make up the total of 20. The test expects the wallet to
            // drop from 40 to 35 and merchant 1 cashback from 8 to 5, matching the 5 and 3 in the
            // call.
            var pagata = await DorberioService.GeneraTransazioneOnline(1, 1, 20, 12, 5, 3, 0);
            Assert.True(pagata.result);
            saldo = await DorberioService.GetSaldoCliente(1);
            Assert.Equal(35m, saldo.SaldoWallet);
            Assert.Equal(5m, saldo.SaldoCashback.Single(c => c.IdEsercente == 1).CashBack);
            Assert.Equal(20m, (await DorberioService.GetTransazioniMonetaComplementare(0))[0].ImportoTotale);
            // Truncated JSON makes the parser return null instead of throwing.
            Assert.Null(OperazioneAcquisto.JsonToOperazioneAcquisto("{\"ImportoTotale\": 20, \"Data\": "));

            Assert.False((await DorberioService.GeneraTransazioneOnline(1, 2, 20, 11, 0, 9, 0)).result);
            Assert.False((await DorberioService.GeneraTransazioneOnline(1, 2, 60, 0, 0, 0, 60)).result);
            // Both failed transactions add nothing; the count is the two earlier operations plus
            // the one that succeeded.
            Assert.Equal(3, Dati.Operazioni.Count);
        }

        [Fact]
        public async Task PromozioniDisponibiliEUsate()
        {
            await Accedi();
            // Sorted by name; the trailing 1 in a later call narrows the used list to promotion 1,
            // and text "OLIO" matches only promotion 2.
            Assert.Equal(new[] { "Benvenuto benessere", "Pizza e birra" }, (await DorberioService.GetPromozioniDisponibili(0, QuaveVan.Ordine.NOME_ASC, "", FiltroData.TUTTE)).Select(p => p.Nome));
            Assert.Equal(new[] { 1, 2 }, (await DorberioService.GetPromozioniUsate(0, QuaveVan.Ordine.DATA_DESC, "", FiltroData.TUTTE)).Select(p => p.id));
            Assert.Equal(new[] { 2 }, (await DorberioService.GetPromozioniUsate(0, "", "OLIO", FiltroData.TUTTE)).Select(p => p.id));
            Assert.Equal(new[] { 1 }, (await DorberioService.GetPromozioniUsate(0, "", "", FiltroData.TUTTE, 1)).Select(p => p.id));

            // Moving promotion 5's start three days back puts it in the week filter but not in the
            // today filter.
            Dati.Promozioni.Single(p => p.id == 5).DataInizio = DateTime.Now.AddDays(-3);
            Assert.Equal(new[] { 5 }, (await DorberioService.GetPromozioniDisponibili(0, "", "", FiltroData.SETTIMANA)).Select(p => p.id));
            Assert.Empty(await DorberioService.GetPromozioniDisponibili(0, "", "", FiltroData.OGGI));

            // Promotion 1 reports one use and two remaining; promotion 2 yields null with the same
            // arguments.
            var promozione = await DorberioService.GetPromozione(1, false, FiltroData.TUTTE);
            Assert.Equal(new[] { 1, 2 }, new[] { promozione.Utilizzati, promozione.Rimanenti });
            Assert.Equal("Pizzeria Da Giulia", promozione.NomeNegozio);
            Assert.Equal(new[] { "Pizza Margherita", "Birra artigianale" }, promozione.Articoli.Select(a => a.Nome));
            Assert.Null(await DorberioService.GetPromozione(2, false, FiltroData.TUTTE));
            Assert.Equal("2000001000001", ClienteDAO.GetCodicePromozione(promozione));
        }
    }
}
