/*
 * Checks the read-only catalogue queries of DorberioService against the backend that ConServer
 * starts for each test: merchant and product categories, product and merchant listings with
 * search, ordering and extra arguments, filter lists, places, web contents and photo albums. Each
 * assertion pins an exact list of names or ids in the expected order, so a change to the data or
 * to an ordering key shows up here. Lookups by an unknown id are expected to return a default
 * object with IdRef 0 rather than null. One test narrows every query to a single merchant through
 * the shared configuration and restores it afterwards.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace QuaveVan.Tests
{
    public class CatalogoTests : ConServer
    {
        [Fact]
        public async Task CategorieDiEsercentiEProdotti()
        {
            // Parent id 0 lists the roots. The first root is expected to report exactly one child,
            // which the next call fetches with parent 1.
            var radici = await DorberioService.GetCategorieEsercente(0, 0, "");
            Assert.Equal(new[] { "Ristorazione", "Negozi", "Benessere" }, radici.Select(c => c.Nome));
            Assert.Equal(1, radici[0].NumeroCategorie);
            // Assert.Single checks that category 1 has exactly one child and returns it. That
            // child is expected to count five products.
            var pizzerie = Assert.Single(await DorberioService.GetCategorieEsercente(1, 0, "", Ordine.NOME_ASC));
            Assert.Equal(5, pizzerie.NumeroProdotti);
            // The lowercase search text "bene" is expected to match "Benessere", so the search
            // does not depend on letter case.
            Assert.Equal("Benessere", Assert.Single(await DorberioService.GetCategorieEsercente(0, 0, "bene")).Nome);

            // Product categories follow the same parent-id scheme: 0 gives the roots and 1 gives
            // the children of category 1.
            Assert.Equal(new[] { "Pizze", "Bevande", "Alimentari", "Trattamenti", "Schede prodotto" }, (await DorberioService.GetCategorie(0, 0, "")).Select(c => c.Nome));
            Assert.Equal(new[] { "Impasti", "Formati" }, (await DorberioService.GetCategorie(1, 0, "")).Select(c => c.Nome));
            // The fourth and fifth arguments reshape the root list. These two expectations pin the
            // effect of each one while the other arguments stay the same.
            Assert.Equal(new[] { "Alimentari", "Olio", "Schede prodotto" }, (await DorberioService.GetCategorie(0, 0, "", 0, 2)).Select(c => c.Nome));
            Assert.Equal(new[] { "Pizze", "Bevande" }, (await DorberioService.GetCategorie(0, 0, "", 2)).Select(c => c.Nome));
            // The variant categories of article 1 are expected to equal the children of category
            // 1, which matches GetArticolo(1) reporting two variant categories further down.
            Assert.Equal(new[] { "Impasti", "Formati" }, (await DorberioService.getArticoloCategorieVarianti(1, true)).Select(c => c.Nome));
        }

        [Fact]
        public async Task ProdottiCercatiOrdinatiEFiltrati()
        {
            Assert.Equal(new[] { "Pizza Diavola", "Pizza Margherita" }, (await DorberioService.GetArticoliByIdCategoria(1, 0, "", Ordine.PREZZO_DESC, 0, false)).Select(a => a.Nome));
            // Uppercase "OLIO" is expected to find articles 4 and 7 of merchant 2, again
            // regardless of case.
            Assert.Equal(new[] { 4, 7 }, (await DorberioService.GetArticoliByIdEsercente(2, 0, "OLIO", "", 0, false)).Select(a => a.IdRef));
            // Only the ordering key and the seventh and eighth arguments change between this call
            // and the next ones, so each expected id list isolates their effect.
            Assert.Equal(new[] { 1, 4 }, (await DorberioService.GetArticoli(0, 0, 0, 0, "", Ordine.NOME_DESC, 1, false)).Select(a => a.IdRef));
            Assert.Equal(new[] { 6, 2, 1 }, (await DorberioService.GetArticoli(0, 0, 0, 0, "", Ordine.DATA_DESC, 0, true)).Select(a => a.IdRef));
            // Appending a position to Ordine.DISTANZA_ASC turns it into a distance ordering, and
            // all seven articles come back. The same point is used for merchants in
            // EsercentiEFiltriDiRicerca.
            Assert.Equal(new[] { 4, 5, 7, 1, 2, 3, 6 }, (await DorberioService.GetArticoli(0, 0, 0, 0, "", Ordine.DISTANZA_ASC + "43.77,11.25", 0, false)).Select(a => a.IdRef));
            Assert.Equal(new[] { 4, 5, 7 }, (await DorberioService.GetArticoliByIdCategoria(0, 0, "", "", 0, false, 3)).Select(a => a.IdRef));
            // With the second argument set to 1, category 1 is expected to yield an empty list,
            // not null.
            Assert.Empty(await DorberioService.GetArticoliByIdCategoria(1, 1, "", "", 0, false));

            // GetArticolo fills in data from related records: shop name, category name,
            // variant-category count and PrezzoOffertaIvato.
            var margherita = await DorberioService.GetArticolo(1);
            Assert.Equal("Pizzeria Da Giulia", margherita.NomeNegozio);
            Assert.Equal("Pizze", margherita.CategoriaNome);
            Assert.Equal(2, margherita.NumeroCategorieVarianti);
            Assert.Equal(6.5m, margherita.PrezzoOffertaIvato);

            // An unknown id neither throws nor returns null. The result is a default object,
            // recognisable by IdRef 0 and a null Nome.
            var assente = await DorberioService.GetArticolo(999);
            Assert.Equal(0, assente.IdRef);
            Assert.Null(assente.Nome);
        }

        [Fact]
        public async Task EsercentiEFiltriDiRicerca()
        {
            // With a distance ordering each merchant carries a Distanza value, and the nearest one
            // is expected to be below 1.
            var vicini = await DorberioService.GetEsercenti(0, "", Ordine.DISTANZA_ASC + "43.77,11.25");
            Assert.Equal(new[] { 2, 1, 3 }, vicini.Select(e => e.IdRef));
            Assert.True(vicini[0].Distanza < 1);
            // The overload taking an id array returns just those merchants, ordered by the
            // ordering key rather than by array order: by name, 3 comes before 1.
            Assert.Equal(new[] { 3, 1 }, (await DorberioService.GetEsercenti(new[] { 1, 3 }, 0, "", Ordine.NOME_ASC)).Select(e => e.IdRef));
            Assert.Equal("Centro Benessere Aurora", Assert.Single(await DorberioService.GetEsercenti(0, "aurora", "")).NomeNegozio);
            // Only merchants 1 and 3 are expected to accept bookings.
            Assert.Equal(new[] { 1, 3 }, (await DorberioService.GetEsercentiPrenotazioni()).Select(e => e.IdRef));

            var giulia = await DorberioService.GetEsercente(1);
            Assert.Equal("Pizzerie", giulia.CategoriaNome);
            // The gallery is expected to keep the first image path relative and to prefix the
            // second with Config.BaseImageUrl.
            Assert.Equal(new[] { "/images/esercenti/1/logo.png", Config.BaseImageUrl + "/images/esercenti/1/sala.jpg" }, giulia.GetGallery());
            Assert.Equal(0, (await DorberioService.GetEsercente(99)).IdRef);

            // GetFiltri returns several lists whose items expose their label through GetNome.
            // Esercenti is checked by position, so its order matters.
            var filtri = await DorberioService.GetFiltri();
            Assert.Equal(new[] { "Lazio", "Toscana" }, filtri.Regioni.Select(r => r.GetNome()));
            Assert.Equal(new[] { "Roma", "Firenze" }, filtri.Comuni.Select(c => c.GetNome()));
            Assert.Equal(new[] { "Pizzerie", "Negozi", "Benessere" }, filtri.CategorieEsercenti.Select(c => c.GetNome()));
            Assert.Equal("Bottega Toscana", filtri.Esercenti[1].GetNome());
            Assert.Equal("Olio", filtri.Categorie.Single(c => c.id == 4).GetNome());

            // Each of these three exclusion lists is expected to hold exactly one id.
            Assert.Equal(new[] { 6 }, await DorberioService.GetIdsCategorieSchedaProdottiDaEscludere());
            Assert.Equal(new[] { 7 }, await DorberioService.GetIdsSchedaProdottiDaEscludere());
            Assert.Equal(new[] { 3 }, await DorberioService.GetIdsEsercentiNonAbbonati());
        }

        [Fact]
        public async Task ConCodiceEsercenteSiVedeSoloQuellEsercente()
        {
            // Config is a process-wide singleton, so the merchant code must be reset in finally.
            // Otherwise later tests would see only one merchant, including the RegoleTests check
            // for an empty code.
            Config.CodiceEsercente = "ESE002";
            try
            {
                Assert.Equal(2, Assert.Single(await DorberioService.GetEsercenti(0, "", "")).IdRef);
                // Assert.All also passes on an empty list, so this line alone does not prove that
                // any article is returned.
                Assert.All(await DorberioService.GetArticoli(0, 0, 0, 0, "", "", 0, false), a => Assert.Equal(2, a.IdEsercente));
                Assert.Equal(new[] { "Alimentari", "Schede prodotto" }, (await DorberioService.GetCategorie(0, 0, "")).Select(c => c.Nome));
            }
            finally
            {
                Config.CodiceEsercente = "";
            }
        }

        [Fact]
        public async Task LuoghiEElenchi()
        {
            Assert.Equal(new[] { "IT", "FR" }, (await DorberioService.GetNazioni()).Select(n => n.CodiceISO));
            Assert.Equal(3, (await DorberioService.GetComuni()).Count);
            Assert.Equal(new[] { "Roma" }, (await DorberioService.GetComuniPrenotazioni()).Select(c => c.Nome));
            Assert.Equal(new[] { "Roma", "Firenze" }, (await DorberioService.GetComuniVendita()).Select(c => c.Nome));
            Assert.Equal(new[] { "M", "F" }, (await DorberioService.GetGeneri()).Select(g => g.Codice));
            Assert.Equal(new[] { "Casa", "Ufficio" }, (await DorberioService.GetRecapitoTipi()).Select(t => t.Nome));
        }

        [Fact]
        public async Task ContenutiWebConLeLoroImmagini()
        {
            // Date-descending order within web-content category 1 puts content 4 before content 1.
            Assert.Equal(new[] { 4, 1 }, (await DorberioService.GetContenutiWebByCategoryId(1, "", Ordine.DATA_DESC, 0)).Select(c => c.IdRef));
            Assert.Equal(new[] { 3 }, (await DorberioService.GetContenutiWebByCategoriesId(new[] { 2, 3 }, "piazza", "", 0)).Select(c => c.IdRef));
            Assert.Equal(new[] { 4 }, (await DorberioService.GetContenutiWebByCategoryId(0, "", "", 0, 3)).Select(c => c.IdRef));
            // Ids requested as 3, 1 come back as 1, 3, because the ordering key decides the result
            // order rather than the id array.
            Assert.Equal(new[] { 1, 3 }, (await DorberioService.GetContenutiWebByIds(new[] { 3, 1 }, "", Ordine.NOME_ASC, 0)).Select(c => c.IdRef));

            var apertura = await DorberioService.GetContenutoWebById(1);
            // Relative image and thumbnail paths get the Config.BaseImageUrl prefix, while the
            // absolute URL of content 2 is returned unchanged.
            Assert.Equal(Config.BaseImageUrl + "/images/contenuti/apertura.jpg", apertura.getImmagine());
            Assert.Equal(Config.BaseImageUrl + "/images/contenuti/apertura_min.jpg", apertura.getMiniatura());
            Assert.Equal("https://cdn.example.com/jazz.jpg", (await DorberioService.GetContenutoWebById(2)).getImmagine());
            Assert.Equal(0, (await DorberioService.GetContenutoWebById(99)).IdRef);
            Assert.Equal("Festa d'estate", (await DorberioService.GetBanner()).Titolo);

            // Each category reports its article count and its child-category count. The first
            // category's image path is prefixed the same way as for contents.
            var categorie = await DorberioService.GetCategorieContenutiWeb(0, "", "");
            Assert.Equal(new[] { "Notizie", "Eventi" }, categorie.Select(c => c.Titolo));
            Assert.Equal(new[] { 2, 1 }, categorie.Select(c => c.NumeroArticoli));
            Assert.Equal(new[] { 0, 1 }, categorie.Select(c => c.NumeroCategorie));
            Assert.Equal(Config.BaseImageUrl + "/images/contenuti/notizie.jpg", categorie[0].getImmagine());
            Assert.Equal("Eventi estivi", Assert.Single(await DorberioService.GetCategorieContenutiWebByFatherId(2, 0, "", "")).Titolo);
            Assert.Equal(2, (await DorberioService.GetCategorieContenutiWebByIds(new[] { 1, 3 }, 0, "", "")).Count);
            Assert.Equal("Eventi", (await DorberioService.GetCategoriaContenutiWebById(2)).Titolo);
        }

        [Fact]
        public async Task AlbumFotografici()
        {
            // Album fields have lowercase names, and the album image is expected as a relative
            // path with no base URL prefix.
            Assert.Equal(new[] { "La pizzeria", "Estate" }, (await DorberioService.GetSPAlbumAll()).Select(a => a.title));
            var estate = Assert.Single(await DorberioService.GetSPAlbumFromCategory(2));
            Assert.Equal("album/estate/festa.jpg", estate.image);
            Assert.Equal(new[] { "La sala", "Il forno" }, (await DorberioService.GetSPGallery(1)).Select(i => i.title));
        }
    }
}
