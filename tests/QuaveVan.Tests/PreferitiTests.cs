/*
 * Tests per-customer operations of DorberioService against the backend from ConServer: favourite
 * products and merchants, product reviews, and the customer's addresses. Three of the four tests
 * log in first through Accedi. Each test writes and then reads back through the service. The
 * address test also reads Dati directly to show that a refused change left the backend data
 * untouched.
 */
using System.Linq;
using System.Threading.Tasks;
using QuaveVan.Resx;
using Xunit;

namespace QuaveVan.Tests
{
    public class PreferitiTests : ConServer
    {
        [Fact]
        public async Task ProdottiPreferiti()
        {
            await Accedi();
            // Adding product 2 for customer 1 succeeds, while an unknown product id returns false
            // instead of throwing.
            Assert.True(await DorberioService.SetProdottoPreferito(1, 2));
            Assert.False(await DorberioService.SetProdottoPreferito(1, 999));
            var preferito = Assert.Single(await DorberioService.GetProdottiPreferiti(1));
            Assert.Equal(new[] { "Pizza Diavola", "Pizze", "Pizzeria Da Giulia" }, new[] { preferito.Nome, preferito.Categoria, preferito.NomeNegozio });
            // Listings mark favourites through isPreferito, and only product 2 is flagged in
            // category 1.
            Assert.Equal(new[] { 2 }, (await DorberioService.GetArticoliByIdCategoria(1, 0, "", "", 0, false)).Where(a => a.isPreferito).Select(a => a.IdRef));
            Assert.Empty(await DorberioService.GetProdottiPreferiti(3));

            // Removing the same favourite a second time returns false.
            Assert.True(await DorberioService.RemoveProdottoPreferito(1, 2));
            Assert.False(await DorberioService.RemoveProdottoPreferito(1, 2));
            Assert.Empty(await DorberioService.GetProdottiPreferiti(1));
            Assert.False((await DorberioService.GetArticolo(2)).isPreferito);
        }

        [Fact]
        public async Task EsercentiPreferiti()
        {
            await Accedi();
            // SetEsercentiPreferiti returns the updated favourite list along with the result flag.
            Assert.Equal(new[] { "Bottega Toscana" }, (await DorberioService.SetEsercentiPreferiti(1, 2)).preferiti.Select(p => p.NomeNegozio));
            Assert.True((await DorberioService.SetEsercentiPreferiti(1, 3)).result);
            Assert.False((await DorberioService.SetEsercentiPreferiti(1, 99)).result);
            // IdEsercente comes back as a string here, hence the string array.
            Assert.Equal(new[] { "2", "3" }, (await DorberioService.GetEsercentiPreferiti(1)).preferiti.Select(p => p.IdEsercente));
            Assert.Equal(2, (await DorberioService.CountEsercentiPreferiti(1)).Count);
            Assert.True((await DorberioService.GetEsercente(2)).isPreferito);
            Assert.Empty((await DorberioService.GetEsercentiPreferiti(3)).preferiti);

            // Removal also returns the remaining list, whose entries are read through Nome rather
            // than NomeNegozio.
            var rimasti = await DorberioService.RemoveEsercentiPreferiti(1, 2);
            Assert.True(rimasti.result);
            Assert.Equal(new[] { "Centro Benessere Aurora" }, rimasti.preferiti.Select(p => p.Nome));
            Assert.False((await DorberioService.RemoveEsercentiPreferiti(1, 2)).result);
        }

        [Fact]
        public async Task RecensioneDiUnaRigaDOrdine()
        {
            // The product id is passed as a string. Product 2 starts with one review, and its
            // average is 4.
            var recensioni = await DorberioService.GetListaFeedbackProdotto("2");
            Assert.Equal("Piccante al punto giusto", Assert.Single(recensioni).Commento);
            Assert.Equal(4f, (await DorberioService.GetArticolo(2)).FeedbackMedia);

            // The vote is passed as the text "2.5". The empty comment is expected to be stored as
            // the AppResources.RecensioneCommentoNonInserito text.
            Assert.True(await DorberioService.SetFeedbackProdotto(1, "", "2.5"));
            // Product 2 still has exactly one review, now carrying the new vote, so the earlier
            // review was replaced rather than added to. The average and count follow from it: 2.5
            // and 1.
            var recensione = Assert.Single(await DorberioService.GetListaFeedbackProdotto("2"));
            Assert.Equal(new[] { "Mario", "Rossi" }, new[] { recensione.Nome, recensione.Cognome });
            Assert.Equal(2.5f, recensione.Voto);
            Assert.Equal(AppResources.RecensioneCommentoNonInserito, recensione.Commento);
            var diavola = await DorberioService.GetArticolo(2);
            Assert.Equal(2.5f, diavola.FeedbackMedia);
            Assert.Equal(1, diavola.FeedbackCount);

            Assert.False(await DorberioService.SetFeedbackProdotto(99, "Buona", "5"));
            Assert.Empty(await DorberioService.GetListaFeedbackProdotto("1"));
        }

        [Fact]
        public async Task RecapitiSoloDelCliente()
        {
            await Accedi();
            // Only the logged-in customer's addresses are returned, each enriched with the type
            // and gender names.
            var casa = Assert.Single(await DorberioService.GetRecapiti());
            Assert.Equal(new[] { "Casa", "Maschio", "M" }, new[] { casa.TipoRecapitoNome, casa.GenereNome, casa.GenereCodice });

            Assert.True((await DorberioService.SetRecapito(new Recapito { IdCliente = 1, IdTipoRecapito = 2, IdSesso = 2, Nome = "Anna", Indirizzo = "Via Veneto 1" })).Result);
            // The newest address is expected last in the list, which is how the test finds its id.
            var ufficio = (await DorberioService.GetRecapiti()).Last();
            Assert.Equal(new[] { "Ufficio", "Femmina" }, new[] { ufficio.TipoRecapitoNome, ufficio.GenereNome });
            ufficio.Indirizzo = "Via Veneto 2";
            // Saving an object that already has an id updates that address instead of adding
            // another.
            Assert.True((await DorberioService.SetRecapito(ufficio)).Result);
            Assert.Equal("Via Veneto 2", (await DorberioService.GetRecapito(ufficio.id)).Indirizzo);

            // Address 2 belongs to another customer. It is invisible, cannot be deleted, and
            // cannot be overwritten even when the request names customer 1.
            Assert.Null(await DorberioService.GetRecapito(2));
            Assert.False((await DorberioService.DeleteRecapito(2)).Result);
            Assert.False((await DorberioService.SetRecapito(new Recapito { id = 2, IdCliente = 1, Indirizzo = "Via Altrui" })).Result);
            // Reading Dati directly confirms that the refused save changed nothing on the backend.
            Assert.Equal("Via dei Calzaiuoli 3", Dati.Recapiti.Single(r => r.id == 2).Indirizzo);

            Assert.True((await DorberioService.DeleteRecapito(ufficio.id)).Result);
            Assert.Single(await DorberioService.GetRecapiti());
        }
    }
}
