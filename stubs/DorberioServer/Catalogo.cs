// Part of the stand-in for the network's backend (see Programma.cs): catalogue, places and web content.
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// Categorie, prodotti, esercenti, filtri, luoghi e contenuti web
    /// </summary>
    public static class Catalogo
    {
        public static void Registra(Dictionary<string, Func<Richiesta, object>> tasks)
        {
            tasks[Programma.Mobile(Costanti.GET_CATEGORIE_ESERCENTI_MOBILE_TASK)] = CategorieEsercenti;
            tasks[Programma.Mobile(Costanti.GET_CATEGORIE_MOBILE_TASK)] = Categorie;
            tasks[Programma.Mobile(Costanti.GET_ARTICOLI_MOBILE_TASK)] = Articoli;
            tasks[Programma.Mobile(Costanti.GET_ARTICOLO_CATEGORIE_VARIANTI_MOBILE_TASK)] = r => r.Categorie
                .Where(c => r.Articoli.Any(a => a.IdArticolo != null && (r.Intero("IdArticolo") == 0 || a.IdArticolo == r.Intero("IdArticolo")) && a.IdArticoloCategoria == c.IdRef))
                .Select(Dati.Copia<ArticoloCategoria>).ToList();
            tasks[Programma.Mobile(Costanti.GET_ESERCENTI_MOBILE_TASK)] = Esercenti;
            tasks[Programma.Mobile(Costanti.GET_ESERCENTI_PRENOTAZIONI_MOBILE_TASK)] = r => r.Esercenti.Where(e => e.AccettaPrenotazioni).Select(e => Esercente(r, e)).ToList();
            tasks[Programma.Mobile(Costanti.GET_IDS_CATEGORIE_SCHEDA_PRODOTTI_MOBILE_TASK)] = r => r.Categorie.Where(c => c.SchedaProdotto).Select(c => c.IdRef).ToList();
            tasks[Programma.Mobile(Costanti.GET_IDS_SCHEDA_PRODOTTI_MOBILE_TASK)] = r => r.Articoli.Where(a => r.Categorie.Any(c => c.SchedaProdotto && c.IdRef == a.IdArticoloCategoria)).Select(a => a.IdRef).ToList();
            tasks[Programma.Mobile(Costanti.GET_IDS_ESERCENTI_NON_ABBONATI_MOBILE_TASK)] = r => r.Esercenti.Where(e => !e.Abbonato).Select(e => e.IdRef).ToList();
            tasks[Programma.Mobile(Costanti.GET_FILTRI_RICERCA_MOBILE_TASK)] = Filtri;
            tasks[Programma.Mobile(Costanti.GET_NAZIONI_MOBILE_TASK)] = r => r.Dati.Nazioni;
            tasks[Programma.Mobile(Costanti.GET_GENERI_MOBILE_TASK)] = r => r.Dati.Generi;
            tasks[Programma.Mobile(Costanti.GET_RECAPITI_TIPO_GENERI_MOBILE_TASK)] = r => r.Dati.RecapitoTipi;
            tasks[Programma.Mobile(Costanti.GET_COMUNI_MOBILE_TASK)] = r => r.Dati.Comuni
                .Where(c => r["isPrenotazioni"] != "1" || r.Esercenti.Any(e => e.AccettaPrenotazioni && e.IdComune == c.IdRef))
                .Where(c => r["isVendite"] != "1" || r.Esercenti.Any(e => e.Vende && e.IdComune == c.IdRef)).ToList();
            tasks[Programma.Mobile(Costanti.GET_CONTENUTI_WEB_MOBILE_TASK)] = ContenutiWeb;
            tasks[Programma.Mobile(Costanti.GET_CATEGORIE_CONTENUTI_WEB_MOBILE_TASK)] = CategorieContenutiWeb;
            tasks[Programma.Mobile(Costanti.GET_BANNER_MOBILE_TASK)] = r => r.Dati.ContenutiWeb.Where(c => c.InEvidenza == "1").OrderByDescending(c => c.DataContenuto).FirstOrDefault();
            tasks[Costanti.OPTION_DATA_SP + "|" + Costanti.GET_SP_ALBUM_MOBILE_TASK] = r => r.Dati.Album
                .Where(a => r.Intero("catid") == 0 || a.IdCategoria == r.Intero("catid"))
                .Select(a => new SPImage { title = a.Titolo, image = a.Immagini[0].image, image_thumb = a.Immagini[0].image_thumb }).ToList();
            tasks[Costanti.OPTION_DATA_SP + "|" + Costanti.GET_SP_GALLERY_MOBILE_TASK] = r => r.Dati.Album.Where(a => a.Id == r.Intero("id")).SelectMany(a => a.Immagini).ToList();
        }

        private static object CategorieEsercenti(Richiesta r)
        {
            var categorie = r.Dati.EsercenteCategorie.Where(c => (c.IdCategoria ?? 0) == r.Intero("IdEsercenteCategoria") && r.Cerca(c.Nome)).OrderBy(c => c.Posizione);
            return r.Pagina(r.Ordina(categorie, c => c.Nome, c => c.CreationDate)).Select(c =>
            {
                var copia = Dati.Copia<EsercenteCategoria>(c);
                copia.NumeroCategorie = r.Dati.EsercenteCategorie.Count(figlia => figlia.IdCategoria == c.IdRef);
                copia.NumeroProdotti = r.Articoli.Count(a => r.Esercenti.Any(e => e.IdRef == a.IdEsercente && e.IdEsercenteCategoria == c.IdRef));
                return copia;
            }).ToList();
        }

        private static object Categorie(Richiesta r)
        {
            IEnumerable<CategoriaServer> categorie;
            if (r.Intero("IdEsercente") > 0 || r.Intero("IdEsercenteCategoria") > 0)
            {
                var articoli = r.Articoli.Where(a => a.IdArticolo == null && (r.Intero("IdEsercente") == 0 || a.IdEsercente == r.Intero("IdEsercente"))
                    && (r.Intero("IdEsercenteCategoria") == 0 || r.Esercenti.Any(e => e.IdRef == a.IdEsercente && e.IdEsercenteCategoria == r.Intero("IdEsercenteCategoria")))).ToList();
                categorie = r.Categorie.Where(c => articoli.Any(a => a.IdArticoloCategoria == c.IdRef));
            }
            else
            {
                categorie = r.Categorie.Where(c => (c.IdCategoria ?? 0) == r.Intero("IdCategoria"));
            }
            return r.Pagina(categorie.Where(c => r.Cerca(c.Nome))).Select(Dati.Copia<ArticoloCategoria>).ToList();
        }

        /// <summary>
        /// Il prezzo a cui il prodotto si vende: l'offerta se c'e'
        /// </summary>
        public static decimal? Prezzo(Articolo a)
        {
            return a.PrezzoOffertaIvato ?? a.PrezzoIvato;
        }

        /// <summary>
        /// Il prodotto come lo vede l'app: negozio, categoria, preferito, recensioni, varianti
        /// </summary>
        public static Articolo Articolo(Richiesta r, Articolo articolo)
        {
            var copia = Dati.Copia<Articolo>(articolo);
            var esercente = r.Dati.Esercenti.First(e => e.IdRef == articolo.IdEsercente);
            var recensioni = r.Dati.Recensioni.Where(x => x.IdArticolo == articolo.IdRef).ToList();
            copia.NomeNegozio = esercente.NomeNegozio;
            copia.CategoriaNome = r.Dati.ArticoloCategorie.Where(c => c.IdRef == articolo.IdArticoloCategoria).Select(c => c.Nome).FirstOrDefault();
            copia.isPreferito = r.Dati.ArticoliPreferiti.Any(p => p.IdCliente == r.Intero("IdCliente") && p.Id == articolo.IdRef);
            copia.FeedbackCount = recensioni.Count;
            copia.FeedbackMedia = recensioni.Count > 0 ? recensioni.Average(x => x.Voto) : 0;
            copia.NumeroCategorieVarianti = r.Dati.Articoli.Where(v => v.IdArticolo == articolo.IdRef).Select(v => v.IdArticoloCategoria).Distinct().Count();
            copia.Distanza = r.Distanza(esercente.Latitudine, esercente.Longitudine);
            return copia;
        }

        private static object Articoli(Richiesta r)
        {
            var articoli = r.Articoli.Where(a => r.Intero("IdArticolo") > 0 ? a.IdRef == r.Intero("IdArticolo") : a.IdArticolo == null)
                .Where(a => r.Intero("IdCategoria") == 0 || a.IdArticoloCategoria == r.Intero("IdCategoria"))
                .Where(a => r.Intero("IdEsercente") == 0 || a.IdEsercente == r.Intero("IdEsercente"))
                .Where(a => r.Intero("IdEsercenteCategoria") == 0 || r.Dati.Esercenti.Any(e => e.IdRef == a.IdEsercente && e.IdEsercenteCategoria == r.Intero("IdEsercenteCategoria")))
                .Where(a => r.Intero("InOfferta") != 1 || a.PrezzoOffertaIvato < a.PrezzoIvato)
                .Where(a => r.Intero("Prenotabile") != 1 || a.Prenotabile)
                .Where(a => r.Cerca(a.Nome, a.Descrizione, a.Codice))
                .Select(a => Articolo(r, a));
            return r.Pagina(r.Ordina(articoli, a => a.Nome, a => a.CreationDate, Prezzo, a => a.Distanza)).ToList();
        }

        public static Esercente Esercente(Richiesta r, EsercenteServer esercente)
        {
            var copia = Dati.Copia<Esercente>(esercente);
            copia.isPreferito = r.Dati.EsercentiPreferiti.Any(p => p.IdCliente == r.Intero("IdCliente") && p.Id == esercente.IdRef);
            copia.CategoriaNome = r.Dati.EsercenteCategorie.Where(c => c.IdRef == esercente.IdEsercenteCategoria).Select(c => c.Nome).FirstOrDefault();
            copia.ComuneNome = r.Dati.Comuni.Where(c => c.IdRef == esercente.IdComune).Select(c => c.Nome).FirstOrDefault();
            copia.Distanza = r.Distanza(esercente.Latitudine, esercente.Longitudine);
            return copia;
        }

        private static object Esercenti(Richiesta r)
        {
            var ids = r.Ids("IdEsercenti");
            var esercenti = r.Esercenti.Where(e => ids.Count == 0 || ids.Contains(e.IdRef))
                .Where(e => r.Intero("IdEsercente") == 0 || e.IdRef == r.Intero("IdEsercente"))
                .Where(e => r.Cerca(e.NomeNegozio, e.RagioneSociale, e.Nome))
                .Select(e => Esercente(r, e));
            return r.Pagina(r.Ordina(esercenti, e => e.NomeNegozio, e => e.CreationDate, null, e => e.Distanza)).ToList();
        }

        private static object Filtri(Richiesta r)
        {
            var esercenti = r.Esercenti.ToList();
            var comuni = r.Dati.Comuni.Where(c => esercenti.Any(e => e.IdComune == c.IdRef)).ToList();
            var regioni = r.Dati.Province.Where(p => comuni.Any(c => c.IdProvincia == p.IdRef.ToString())).Select(p => p.IdRegione).ToList();
            return new Filtri
            {
                Regioni = r.Dati.Regioni.Where(x => regioni.Contains(x.IdRef.ToString())).Select(x => new RegioniFilter { id = x.IdRef, Nome = x.Nome }).ToList(),
                Comuni = comuni.Select(c => new ComuniFilter { id = c.IdRef, Nome = c.Nome }).ToList(),
                CategorieEsercenti = r.Dati.EsercenteCategorie.Where(c => esercenti.Any(e => e.IdEsercenteCategoria == c.IdRef)).Select(c => new CategorieEsercentiFilter { id = c.IdRef, Nome = c.Nome }).ToList(),
                Esercenti = esercenti.Select(e => new EsercenteFilter { id = e.IdRef, Nome = e.Nome, NomeNegozio = e.NomeNegozio }).ToList(),
                Categorie = r.Categorie.Select(c => new CategorieFilter { id = c.IdRef, nome = c.Nome }).ToList()
            };
        }

        private static object ContenutiWeb(Richiesta r)
        {
            var categorie = r.Ids("IdCategorie");
            var ids = r.Ids("IdContenuti");
            var contenuti = r.Dati.ContenutiWeb.Where(c => r.Intero("IdCategoria") == 0 || c.IdCategoria == r.Intero("IdCategoria"))
                .Where(c => categorie.Count == 0 || categorie.Contains(c.IdCategoria))
                .Where(c => r.Intero("IdContenuto") == 0 || c.IdRef == r.Intero("IdContenuto"))
                .Where(c => ids.Count == 0 || ids.Contains(c.IdRef))
                .Where(c => r.Intero("IdEsercente") == 0 || c.IdEsercente == r.Intero("IdEsercente"))
                .Where(c => r.Cerca(c.Titolo, c.TestoIntroduttivo));
            return r.Pagina(r.Ordina(contenuti, c => c.Titolo, c => c.DataContenuto)).ToList();
        }

        private static object CategorieContenutiWeb(Richiesta r)
        {
            var ids = r.Ids("IdCategorie");
            var categorie = r.Dati.ContenutoWebCategorie.Where(c => ids.Count > 0 ? ids.Contains(c.IdRef) : (c.IdCategoria ?? 0) == r.Intero("IdCategoria"))
                .Where(c => r.Cerca(c.Titolo, c.Descrizione));
            return r.Pagina(r.Ordina(categorie, c => c.Titolo, c => c.CreationDate)).Select(c =>
            {
                var copia = Dati.Copia<ContenutoWebCategoria>(c);
                copia.NumeroArticoli = r.Dati.ContenutiWeb.Count(x => x.IdCategoria == c.IdRef);
                copia.NumeroCategorie = r.Dati.ContenutoWebCategorie.Count(x => x.IdCategoria == c.IdRef);
                return copia;
            }).ToList();
        }
    }
}
