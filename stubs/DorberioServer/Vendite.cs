// Part of the stand-in for the network's backend (see Programma.cs): sales, wallet, promotions; it also stands in for the payment service.
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// Saldi, ordini, transazioni e promozioni. Stand-in anche del servizio di pagamento:
    /// nessun pagamento viene mai preso, gli ordini restano da pagare.
    /// </summary>
    public static class Vendite
    {
        public static void Registra(Dictionary<string, Func<Richiesta, object>> tasks)
        {
            tasks[Programma.Mobile(Costanti.GET_SALDO_CLIENTE_MOBILE_TASK)] = r => r.Dati.Saldo(r.Intero("IdUtente"));
            tasks[Programma.Mobile(Costanti.INIT_VENDITA_WEB_MOBILE_TASK)] = r => Preventivo(r, Righe(r, r.Json<List<Acquisto>>("Carrello").Select(a => Tuple.Create(a.IdRef, a.Num))));
            tasks[Programma.Mobile(Costanti.CHECKOUT_VENDITA_WEB_MOBILE_TASK)] = CheckOut;
            tasks[Programma.Mobile(Costanti.GET_VENDITE_MOBILE_TASK)] = r => r.Dati.Vendite.Where(v => v.IdCliente == r.Intero("IdUtente")).OrderByDescending(v => v.DataCreazione).ToList();
            tasks[Programma.Mobile(Costanti.GET_VENDITA_MOBILE_TASK)] = r => r.Dati.Vendite.FirstOrDefault(v => v.IdRef == r.Intero("IdVendita") && v.IdCliente == r.Intero("IdUtente"));
            tasks[Programma.Mobile(Costanti.GET_TOTALE_VENDITA_MOBILE_TASK)] = r => r.Dati.Vendite.Where(v => v.IdRef == r.Intero("IdVendita")).Select(v => v.Totale).FirstOrDefault();
            tasks[Programma.Mobile(Costanti.RICHIESTA_ANNULLAMENTO_VENDITA_MOBILE_TASK)] = AnnullaVendita;
            tasks[Programma.Mobile(Costanti.GET_TRANSAZIONI_MONETA_COMPLEMENTARE_MOBILE_TASK)] = r => r.Pagina(r.Dati.Operazioni
                .Where(o => o.IdCliente == r.Intero("IdUtente")).OrderByDescending(o => o.Data)).Select(Dati.Copia<OperazioneAcquisto>).ToList();
            tasks[Programma.Mobile(Costanti.GET_MOVIMENTI_MONETA_COMPLEMENTARE_MOBILE_TASK)] = r => r.Pagina(r.Dati.Movimenti
                .Where(m => m.IdCliente == r.Intero("IdUtente") && m.Tipo == Movimento.MONETA_COMPLEMENTARE).OrderByDescending(m => m.Data))
                .Select(m => new OperazioneAcquisto
                {
                    IdEsercente = m.IdEsercente ?? 0,
                    Esercente = r.Dati.Esercenti.Where(e => e.IdRef == m.IdEsercente).Select(e => e.NomeNegozio).FirstOrDefault(),
                    Data = m.Data,
                    MonetaComplementare = m.Importo,
                    MonetaComplementareAccreditata = Math.Max(m.Importo, 0),
                    Contabile = m.Contabile,
                    Movimento = true
                }).ToList();
            tasks[Programma.Mobile(Costanti.GENERA_TRANSAZIONE_ONLINE_MOBILE_TASK)] = Transazione;
            tasks[Programma.Mobile(Costanti.GET_PROMOZIONI_MOBILE_TASK)] = r => r.Pagina(Promozioni(r)).ToList();
            tasks[Programma.Mobile(Costanti.GET_PROMOZIONE_MOBILE_TASK)] = r => Promozioni(r).FirstOrDefault(p => p.id == r.Intero("IdPromozione"));
        }

        /// <summary>
        /// Il conto di un carrello dai prezzi dei prodotti registrati: offerta se c'e', per il numero;
        /// spedizione per il numero; cashback di ogni esercente in percentuale della sua parte
        /// </summary>
        public class Conto
        {
            public decimal Totale;
            public decimal Spedizione;
            public List<CashBackEsercente> CashBack = new List<CashBackEsercente>();
            public decimal TotaleOrdine { get { return Totale + Spedizione; } }
        }

        public class Riga
        {
            public Articolo Articolo;
            public int Num;
        }

        /// <summary>
        /// Le righe di un carrello (id prodotto, numero) con i prodotti registrati, uno per riga
        /// </summary>
        public static List<Riga> Righe(Richiesta r, IEnumerable<Tuple<int, int>> carrello)
        {
            return carrello.GroupBy(x => x.Item1).Select(g => new Riga { Articolo = r.Dati.Articoli.FirstOrDefault(a => a.IdRef == g.Key), Num = g.Sum(x => x.Item2) }).ToList();
        }

        public static Conto Prezza(Richiesta r, List<Riga> righe)
        {
            var conto = new Conto();
            foreach (var parte in righe.Where(x => x.Articolo != null).GroupBy(x => x.Articolo.IdEsercente))
            {
                var esercente = r.Dati.Esercenti.First(e => e.IdRef == parte.Key);
                decimal importo = parte.Sum(x => (Catalogo.Prezzo(x.Articolo) ?? 0) * x.Num);
                conto.Totale += importo;
                conto.Spedizione += parte.Sum(x => (x.Articolo.CostoSpedizione ?? 0) * x.Num);
                conto.CashBack.Add(new CashBackEsercente { IdEsercente = esercente.IdRef, NomeEsercente = esercente.NomeNegozio, CashBack = Math.Round(importo * esercente.prendiBonus() / 100, 2) });
            }
            return conto;
        }

        /// <summary>
        /// Il conto di un carrello con quanto il cliente puo' usare dei suoi saldi
        /// </summary>
        public static OdineVenditaWeb Preventivo(Richiesta r, List<Riga> righe)
        {
            var conto = Prezza(r, righe);
            var saldo = r.Dati.Saldo(r.Intero("IdUtente"));
            return new OdineVenditaWeb
            {
                Totale = conto.Totale,
                Spedizione = conto.Spedizione,
                TotaleOrdine = conto.TotaleOrdine,
                CashBackEsercenti = conto.CashBack,
                WalletUtilizzabile = Math.Min(saldo.SaldoWallet, conto.TotaleOrdine),
                MonetaComplementareUtilizzabile = Math.Min(saldo.SaldoMonetaComplementare, conto.TotaleOrdine),
                TotaleDaPagare = conto.TotaleOrdine
            };
        }

        private static object CheckOut(Richiesta r)
        {
            var ordine = r.Json<VenditaWebOrdine>("Ordine");
            var vendita = ordine.Vendita ?? new VenditaWeb();
            var righe = Righe(r, ordine.Carrello.Select(a => Tuple.Create(a.IdRef, a.Num)));
            foreach (var riga in righe)
            {
                if (riga.Articolo == null || !riga.Articolo.Acquistabile)
                {
                    return new ResponseOrdine { Result = false, Error = "Prodotto non in vendita" };
                }
                if (riga.Articolo.Disponibilita < riga.Num && !riga.Articolo.AcquistabileSenzaDisponibilita)
                {
                    return new ResponseOrdine { Result = false, Error = "Disponibilità insufficiente: " + riga.Articolo.Nome };
                }
            }
            var conto = Prezza(r, righe);
            var saldo = r.Dati.Saldo(ordine.IdUtente);
            if (vendita.WalletUtilizzati > saldo.SaldoWallet || vendita.MonetaComplementareUtilizzata > saldo.SaldoMonetaComplementare
                || vendita.WalletUtilizzati + vendita.MonetaComplementareUtilizzata > conto.TotaleOrdine)
            {
                return new ResponseOrdine { Result = false, Error = "Saldo insufficiente per l'importo richiesto" };
            }

            vendita.IdRef = Dati.NuovoId(r.Dati.Vendite, v => v.IdRef);
            vendita.IdCliente = vendita.IdCliente > 0 ? vendita.IdCliente : ordine.IdUtente;
            vendita.DataCreazione = DateTime.Now;
            vendita.TotaleArticoli = conto.Totale;
            vendita.TotaleSpedizione = conto.Spedizione;
            vendita.Totale = conto.TotaleOrdine;
            vendita.ImportoPagato = 0;
            vendita.StatoVenditaCodice = "NUOVA";
            vendita.StatoVendita = "Nuova";
            decimal daPagare = conto.TotaleOrdine - vendita.WalletUtilizzati - vendita.MonetaComplementareUtilizzata;
            vendita.StatoPagamentoCodice = daPagare > 0 ? "NON_PAGATO" : "PAGATO";
            vendita.StatoPagamentoNome = daPagare > 0 ? "Non pagato" : "Pagato con il saldo";
            int idRiga = r.Dati.Vendite.SelectMany(v => v.Articoli).Select(a => a.IdRef).DefaultIfEmpty(0).Max();
            vendita.Articoli = righe.Select(x => new VenditaWebArticolo
            {
                IdRef = ++idRiga,
                IdVenditaWeb = vendita.IdRef,
                IdArticolo = x.Articolo.IdRef,
                Nome = x.Articolo.Nome,
                Quantita = x.Num,
                Prezzo = x.Articolo.PrezzoIvato ?? 0,
                PrezzoOfferta = Catalogo.Prezzo(x.Articolo) ?? 0,
                CostoSpedizione = x.Articolo.CostoSpedizione ?? 0,
                IdEsercente = x.Articolo.IdEsercente,
                IdCliente = vendita.IdCliente,
                Immagine = x.Articolo.Immagine,
                NomeNegozio = r.Dati.Esercenti.First(e => e.IdRef == x.Articolo.IdEsercente).NomeNegozio,
                Stato = vendita.StatoVendita
            }).ToList();
            r.Dati.Vendite.Add(vendita);

            foreach (var riga in righe.Where(x => x.Articolo.Disponibilita != null))
            {
                riga.Articolo.Disponibilita -= riga.Num;
            }
            Muovi(r.Dati, ordine.IdUtente, Movimento.WALLET, null, -vendita.WalletUtilizzati, false);
            Muovi(r.Dati, ordine.IdUtente, Movimento.MONETA_COMPLEMENTARE, null, -vendita.MonetaComplementareUtilizzata, false);
            foreach (var cashback in conto.CashBack)
            {
                Muovi(r.Dati, vendita.IdCliente, Movimento.CASHBACK, cashback.IdEsercente, cashback.CashBack, true);
            }
            return new ResponseOrdine { Result = true, IdOrdine = vendita.IdRef, TotaleDaPagare = daPagare, DaPagare = daPagare > 0 };
        }

        public static void Muovi(Dati dati, int idCliente, string tipo, int? idEsercente, decimal importo, bool contabile)
        {
            if (importo != 0)
            {
                dati.Movimenti.Add(new Movimento { IdCliente = idCliente, Tipo = tipo, IdEsercente = idEsercente, Importo = importo, Contabile = contabile, Data = DateTime.Now });
            }
        }

        private static object AnnullaVendita(Richiesta r)
        {
            var vendita = r.Dati.Vendite.FirstOrDefault(v => v.IdRef == r.Intero("IdVendita"));
            if (vendita == null || vendita.DataAnnullamento != null || vendita.DataRichiestaAnnullamento != null)
            {
                return new MobileUserResult { result = false, error = "Ordine sconosciuto o già annullato" };
            }
            vendita.DataRichiestaAnnullamento = DateTime.Now;
            vendita.StatoVenditaCodice = "RICHIESTA_ANNULLAMENTO";
            vendita.StatoVendita = "Richiesta di annullamento";
            return new MobileUserResult { result = true, id = vendita.IdRef, message = vendita.StatoVendita };
        }

        private static object Transazione(Richiesta r)
        {
            var transazione = r.Json<Transazione>("Transazione");
            var pagamento = transazione.ModalitaPagamento;
            int cliente = transazione.IdCliente;
            if (pagamento.Wallet > r.Dati.SommaMovimenti(cliente, Movimento.WALLET, false)
                || pagamento.MonetaComplementare > r.Dati.SommaMovimenti(cliente, Movimento.MONETA_COMPLEMENTARE, false)
                || pagamento.CashBack > r.Dati.SommaMovimenti(cliente, Movimento.CASHBACK, false, transazione.IdEsercente))
            {
                return new MobileUserResult { result = false, error = "Saldo insufficiente" };
            }
            r.Dati.Operazioni.Add(new OperazioneServer
            {
                IdCliente = cliente,
                IdEsercente = transazione.IdEsercente,
                Esercente = r.Dati.Esercenti.Where(e => e.IdRef == transazione.IdEsercente).Select(e => e.NomeNegozio).FirstOrDefault(),
                Data = DateTime.Now,
                ImportoTotale = transazione.Importo,
                ImportoSpeso = transazione.ImportoFinale,
                MonetaComplementare = pagamento.MonetaComplementare
            });
            Muovi(r.Dati, cliente, Movimento.WALLET, null, -pagamento.Wallet, false);
            Muovi(r.Dati, cliente, Movimento.MONETA_COMPLEMENTARE, transazione.IdEsercente, -pagamento.MonetaComplementare, false);
            Muovi(r.Dati, cliente, Movimento.CASHBACK, transazione.IdEsercente, -pagamento.CashBack, false);
            return new MobileUserResult { result = true, id = r.Dati.Operazioni.Count };
        }

        /// <summary>
        /// Le promozioni disponibili per il cliente (attive, in data, con utilizzi rimasti) o quelle che ha usato
        /// </summary>
        private static IEnumerable<Promozione> Promozioni(Richiesta r)
        {
            var adesso = DateTime.Now;
            var filtro = r["FiltroData"];
            DateTime? inizio = filtro == "" ? (DateTime?)null : filtro.EndsWith("D") ? adesso.AddDays(-int.Parse(filtro.TrimEnd('D'))) : adesso.AddMonths(-int.Parse(filtro.TrimEnd('M')));
            Func<Promozione, int> usate = p => r.Dati.UtilizziPromozioni.Count(u => u.IdPromozione == p.id && u.IdCliente == r.Intero("IdUtente"));
            var promozioni = r.Dati.Promozioni.Where(p => r["Utilizzate"] == "1" ? usate(p) > 0
                    : p.Attiva && !(p.DataInizio > adesso) && !(p.DataFine < adesso) && (p.NumeroUtilizzi == 0 || usate(p) < p.NumeroUtilizzi))
                .Where(p => r.Intero("IdEsercente") == 0 || p.IdEsercente == r.Intero("IdEsercente"))
                .Where(p => inizio == null || p.DataInizio >= inizio)
                .Where(p => r.Cerca(p.Nome, p.Descrizione));
            return r.Ordina(promozioni, p => p.Nome, p => p.DataInizio).Select(p =>
            {
                var copia = Dati.Copia<Promozione>(p);
                copia.Utilizzati = usate(p);
                copia.Rimanenti = p.NumeroUtilizzi > 0 ? p.NumeroUtilizzi - copia.Utilizzati : 0;
                copia.NomeNegozio = r.Dati.Esercenti.Where(e => e.IdRef == p.IdEsercente).Select(e => e.NomeNegozio).FirstOrDefault();
                copia.Articoli = p.Articoli.Select(a =>
                {
                    var articolo = Dati.Copia<PromozioneArticolo>(Catalogo.Articolo(r, r.Dati.Articoli.First(x => x.IdRef == a.IdRef)));
                    articolo.Quantita = a.Quantita;
                    return articolo;
                }).ToList();
                return copia;
            });
        }
    }
}
