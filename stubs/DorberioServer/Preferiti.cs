// Part of the stand-in for the network's backend (see Programma.cs): favourites, reviews, addresses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// Prodotti ed esercenti preferiti, recensioni e recapiti dei clienti
    /// </summary>
    public static class Preferiti
    {
        public static void Registra(Dictionary<string, Func<Richiesta, object>> tasks)
        {
            tasks[Programma.Mobile(Costanti.SET_PRODOTTO_PREFERITO)] = r => new ResponseRecPwd { result = Aggiungi(r, r.Dati.ArticoliPreferiti, r.Dati.Articoli.Select(a => a.IdRef), r.Intero("IdProdotto")) };
            tasks[Programma.Mobile(Costanti.REMOVE_PRODOTTO_PREFERITO)] = r => new ResponseRecPwd { result = Togli(r, r.Dati.ArticoliPreferiti, r.Intero("IdProdotto")) };
            tasks[Programma.Mobile(Costanti.GET_PRODOTTI_PREFERITI)] = r => new ResponseProdottiPreferiti { result = true, preferiti = ProdottiPreferiti(r) };
            tasks[Programma.Mobile(Costanti.SET_ESERCENTI_PREFERITO)] = r => new ResponseProdottiPreferiti { result = Aggiungi(r, r.Dati.EsercentiPreferiti, r.Dati.Esercenti.Select(e => e.IdRef), r.Intero("IdEsercente")), preferiti = EsercentiPreferiti(r) };
            tasks[Programma.Mobile(Costanti.REMOVE_ESERCENTI_PREFERITO)] = r => new ResponseProdottiPreferiti { result = Togli(r, r.Dati.EsercentiPreferiti, r.Intero("IdEsercente")), preferiti = EsercentiPreferiti(r) };
            tasks[Programma.Mobile(Costanti.GET_ESERCENTI_PREFERITI)] = r => new ResponseProdottiPreferiti { result = true, preferiti = EsercentiPreferiti(r) };
            tasks[Programma.Mobile(Costanti.COUNT_ESERCENTI_PREFERITO)] = EsercentiPreferiti;
            tasks[Programma.Mobile(Costanti.SET_FEEDBACK_PRODOTTO)] = Recensisci;
            tasks[Programma.Mobile(Costanti.GET_LIST_FEEDBACK_PRODOTTO)] = r => new
            {
                result = true,
                valutazioni = r.Dati.Recensioni.Where(x => x.IdArticolo == r.Intero("IdProdotto")).OrderByDescending(x => x.Data).Select(x => new
                {
                    IdRef = x.IdVenditaProdotto,
                    IdArticolo = x.IdArticolo.ToString(),
                    r.Dati.Cliente(x.IdCliente).Nome,
                    r.Dati.Cliente(x.IdCliente).Cognome,
                    x.Voto,
                    x.Commento,
                    DataUltimaModifica = x.Data
                }).ToList()
            };
            tasks[Programma.Mobile(Costanti.SET_RECAPITO_MOBILE_TASK)] = SalvaRecapito;
            tasks[Programma.Mobile(Costanti.DELETE_RECAPITO_MOBILE_TASK)] = r => r.Dati.Recapiti.RemoveAll(x => x.id == r.Intero("IdRecapito") && x.IdCliente == r.Intero("IdCliente")) > 0
                ? new Response { Result = true, result = true } : new Response { Result = false, Code = 1, Error = "Recapito sconosciuto" };
            tasks[Programma.Mobile(Costanti.GET_RECAPITO_MOBILE_TASK)] = r => Recapiti(r).FirstOrDefault(x => x.id == r.Intero("IdRecapito"));
            tasks[Programma.Mobile(Costanti.GET_RECAPITI_MOBILE_TASK)] = Recapiti;
        }

        private static bool Aggiungi(Richiesta r, List<Preferenza> preferiti, IEnumerable<int> esistenti, int id)
        {
            if (!esistenti.Contains(id))
            {
                return false;
            }
            if (!preferiti.Any(p => p.IdCliente == r.Intero("IdUtente") && p.Id == id))
            {
                preferiti.Add(new Preferenza { IdCliente = r.Intero("IdUtente"), Id = id });
            }
            return true;
        }

        private static bool Togli(Richiesta r, List<Preferenza> preferiti, int id)
        {
            return preferiti.RemoveAll(p => p.IdCliente == r.Intero("IdUtente") && p.Id == id) > 0;
        }

        private static List<QuaveVan.Preferiti> ProdottiPreferiti(Richiesta r)
        {
            return r.Dati.ArticoliPreferiti.Where(p => p.IdCliente == r.Intero("IdUtente")).Select(p => Catalogo.Articolo(r, r.Dati.Articoli.First(a => a.IdRef == p.Id)))
                .Select(a => new QuaveVan.Preferiti { IdRef = a.IdRef, IdArticolo = a.IdRef.ToString(), IdEsercente = a.IdEsercente.ToString(), IdUtente = r["IdUtente"], Nome = a.Nome, NomeBreve = a.NomeBreve, Immagine = a.Immagine, Categoria = a.CategoriaNome, NomeNegozio = a.NomeNegozio })
                .ToList();
        }

        private static List<QuaveVan.Preferiti> EsercentiPreferiti(Richiesta r)
        {
            return r.Dati.EsercentiPreferiti.Where(p => p.IdCliente == r.Intero("IdUtente")).Select(p => Catalogo.Esercente(r, r.Dati.Esercenti.First(e => e.IdRef == p.Id)))
                .Select(e => new QuaveVan.Preferiti { IdRef = e.IdRef, IdEsercente = e.IdRef.ToString(), IdUtente = r["IdUtente"], Nome = e.NomeNegozio, Immagine = e.getImmagine(), Categoria = e.CategoriaNome, NomeNegozio = e.NomeNegozio })
                .ToList();
        }

        private static object Recensisci(Richiesta r)
        {
            var vendita = r.Dati.Vendite.FirstOrDefault(v => v.Articoli.Any(a => a.IdRef == r.Intero("IdVenditaProdotto")));
            if (vendita == null)
            {
                return new ResponseRecPwd { result = false, message = "Riga d'ordine sconosciuta" };
            }
            var riga = vendita.Articoli.First(a => a.IdRef == r.Intero("IdVenditaProdotto"));
            riga.FeedbackVoto = float.Parse(r["Voto"].Replace(',', '.'), CultureInfo.InvariantCulture);
            riga.FeedbackCommento = r["Commento"];
            r.Dati.Recensioni.RemoveAll(x => x.IdVenditaProdotto == riga.IdRef);
            r.Dati.Recensioni.Add(new Recensione { IdVenditaProdotto = riga.IdRef, IdArticolo = riga.IdArticolo, IdCliente = vendita.IdCliente, Voto = riga.FeedbackVoto, Commento = riga.FeedbackCommento, Data = DateTime.Now });
            return new ResponseRecPwd { result = true, message = "Recensione registrata" };
        }

        private static object SalvaRecapito(Richiesta r)
        {
            var recapito = r.Json<Recapito>("Recapito");
            if (recapito.id == 0)
            {
                recapito.id = Dati.NuovoId(r.Dati.Recapiti, x => x.id);
            }
            else if (r.Dati.Recapiti.RemoveAll(x => x.id == recapito.id && x.IdCliente == recapito.IdCliente) == 0)
            {
                return new Response { Result = false, Code = 1, Error = "Recapito sconosciuto" };
            }
            r.Dati.Recapiti.Add(recapito);
            return new Response { Result = true, result = true, message = recapito.id.ToString() };
        }

        private static List<Recapito> Recapiti(Richiesta r)
        {
            return r.Dati.Recapiti.Where(x => x.IdCliente == r.Intero("IdCliente")).OrderBy(x => x.id).Select(x =>
            {
                var copia = Dati.Copia<Recapito>(x);
                copia.TipoRecapitoNome = r.Dati.RecapitoTipi.Where(t => t.id == x.IdTipoRecapito).Select(t => t.Nome).FirstOrDefault();
                var genere = r.Dati.Generi.FirstOrDefault(g => g.id == x.IdSesso);
                copia.GenereNome = genere == null ? null : genere.Nome;
                copia.GenereCodice = genere == null ? null : genere.Codice;
                return copia;
            }).ToList();
        }
    }
}
