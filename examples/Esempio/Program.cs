// Esempio della libreria QuaveVan: accesso, negozi e prodotti, carrello, ordine e lista degli ordini.
// Va avviato mentre gira il backend (o il suo stand-in): dotnet run --project examples/Esempio [BaseUrl]
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using QuaveVan;

// An optional first argument overrides BaseUrl here; Costanti reads BaseUrl from GetData() of this
// same configuration singleton each time it builds a request address.
var config = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData();
if (args.Length > 0)
{
    config.BaseUrl = args[0];
}
Console.WriteLine("Backend: " + config.BaseUrl);

// A null result counts as failed access: the reason is read from the static ClienteDAO.error and
// the program exits with code 1.
var utente = await ClienteDAO.Login("mario", "segreta1", "token-esempio", "ANDROID");
if (utente == null)
{
    Console.WriteLine("Accesso non riuscito: " + ClienteDAO.error);
    return 1;
}
Console.WriteLine($"Accesso: {utente.Nome} {utente.Cognome} (cliente {utente.IdRef})");

Console.WriteLine("Negozi:");
// Shops are requested in Ordine.NOME_ASC order.
foreach (var esercente in await DorberioService.GetEsercenti(0, "", Ordine.NOME_ASC))
{
    Console.WriteLine($"  {esercente.IdRef}. {esercente.NomeNegozio} ({esercente.CategoriaNome}, {esercente.ComuneNome})");
}

var articoli = await DorberioService.GetArticoli(0, 0, 0, 0, "", Ordine.NOME_ASC, 0, false);
Console.WriteLine("Prodotti:");
foreach (var articolo in articoli)
{
    // A product with no offer price prints as 0,00 € because the null price falls back to 0.
    Console.WriteLine($"  {articolo.IdRef}. {articolo.Nome} - {Funzioni.formattaPrezzo(articolo.PrezzoOffertaIvato ?? 0)} ({articolo.NomeNegozio})");
}

// Builds a cart line by serializing the product to JSON and reading it back as Acquisto, so every
// property with a matching name is carried over; only the quantity is then set by hand.
Acquisto NelCarrello(Articolo articolo, int num)
{
    var acquisto = JsonConvert.DeserializeObject<Acquisto>(JsonConvert.SerializeObject(articolo));
    acquisto.Num = num;
    return acquisto;
}
// Keeps purchasable products whose Disponibilita is not zero, and a null Disponibilita also passes
// the test; the two indexes below need at least two such products.
var acquistabili = articoli.Where(a => a.Acquistabile && a.Disponibilita != 0).ToList();
// The cart lives in the static Variabili.acquisti, and this same list is sent for the backend
// quote and again as the order's Carrello.
Variabili.acquisti = new List<Acquisto> { NelCarrello(acquistabili[0], 2), NelCarrello(acquistabili[1], 1) };
var configurazione = AcquistoData.Instance.GetData();
// These totals are worked out locally by Variabili with the AcquistoData settings, before the
// backend's own quote, and they print without price formatting.
Console.WriteLine($"Carrello: {Variabili.GetTotaleProdottiAcquisti(configurazione)} prodotti, {Variabili.GetCostoAcquisti(configurazione)} + spedizione {Variabili.GetCostoSpedizioneAcquisti(configurazione)} = {Variabili.GetTotalePrezzoAcquisti(configurazione)}");

var conto = await DorberioService.InitVenditaWeb(utente.IdRef, Variabili.acquisti);
Console.WriteLine($"Conto del backend: {Funzioni.formattaPrezzo(conto.TotaleOrdine)}, wallet utilizzabile {Funzioni.formattaPrezzo(conto.WalletUtilizzabile)}");
foreach (var cashback in conto.CashBackEsercenti)
{
    Console.WriteLine($"  cashback da {cashback.NomeEsercente}: {Funzioni.formattaPrezzo(cashback.CashBack)}");
}

var esito = await DorberioService.CheckOutVenditaWeb(new VenditaWebOrdine
{
    IdUtente = utente.IdRef,
    Carrello = Variabili.acquisti,
    Vendita = new VenditaWeb { IdCliente = utente.IdRef, NomeDestinatario = utente.Nome + " " + utente.Cognome, WalletUtilizzati = Math.Min(5m, conto.WalletUtilizzabile) }
});
if (!esito.Result)
{
    Console.WriteLine("Ordine rifiutato: " + esito.Error);
    return 1;
}
Console.WriteLine($"Ordine {esito.IdOrdine} registrato, da pagare {Funzioni.formattaPrezzo(esito.TotaleDaPagare)}");

Console.WriteLine("I tuoi ordini:");
// Each order prints its code from ClienteDAO, its date as dd/MM/yyyy, its formatted total and its
// two states, then one line per item.
foreach (var vendita in await DorberioService.GetVendite())
{
    Console.WriteLine($"  {ClienteDAO.GetCodiceVenditaWeb(vendita)} del {vendita.DataCreazione:dd/MM/yyyy}: {Funzioni.formattaPrezzo(vendita.Totale)} ({vendita.StatoVendita}, {vendita.StatoPagamentoNome})");
    foreach (var riga in vendita.Articoli)
    {
        // The 0 format prints the quantity as a whole number, so 2.00 shows as 2.
        Console.WriteLine($"    {riga.Quantita:0} x {riga.Nome} {riga.prendiPrezzoOffertaIvatoFormattato()}");
    }
}
// The exit code is 0 here and 1 after a failed login or a rejected order.
return 0;
