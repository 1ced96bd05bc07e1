// Part of the stand-in for the network's backend (see Programma.cs): bookings, planner, courses, mails.
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveVan;

namespace DorberioServer
{
    /// <summary>
    /// Prenotazioni di prodotti, disponibilita', planner, corsi, configurazione e mail informative
    /// </summary>
    public static class Prenotazioni
    {
        private static readonly string[] GIORNI = { "domenica", "lunedì", "martedì", "mercoledì", "giovedì", "venerdì", "sabato" };

        public static void Registra(Dictionary<string, Func<Richiesta, object>> tasks)
        {
            tasks[Programma.Mobile(Costanti.INIT_PRENOTAZIONE_WEB_MOBILE_TASK)] = r =>
            {
                var conto = Dati.Copia<OdinePrenotazioneWeb>(Vendite.Preventivo(r, Vendite.Righe(r, r.Json<List<Prenotazione>>("Carrello").Select(p => Tuple.Create(p.IdRef, p.Num)))));
                conto.PuntiUtilizzabili = Math.Min(r.Dati.Saldo(r.Intero("IdUtente")).SaldoFidelity, conto.TotaleOrdine);
                return conto;
            };
            tasks[Programma.Mobile(Costanti.CHECKOUT_PRENOTAZIONE_WEB_MOBILE_TASK)] = CheckOut;
            tasks[Programma.Mobile(Costanti.GET_PRENOTAZIONI_MOBILE_TASK)] = r => r.Dati.Prenotazioni
                .Where(p => p.IdCliente == r.Intero("IdUtente") && Stato(p) == r.Intero("Stato")).OrderByDescending(p => p.DataCreazione).ToList();
            tasks[Programma.Mobile(Costanti.GET_PRENOTAZIONE_MOBILE_TASK)] = r => r.Dati.Prenotazioni.FirstOrDefault(p => p.IdRef == r.Intero("IdPrenotazione") && p.IdCliente == r.Intero("IdUtente"));
            tasks[Programma.Mobile(Costanti.RICHIESTA_ANNULLAMENTO_PRENOTAZIONE_MOBILE_TASK)] = Annulla;
            tasks[Programma.Mobile(Costanti.GET_TIPI_PRENOTAZIONE)] = r => r.Dati.PrenotazioneTipi;
            tasks[Programma.Mobile(Costanti.GET_MODALITA_PAGAMENTO_PRENOTAZIONI)] = r => r.Dati.ModalitaPagamento;
            tasks[Programma.Mobile(Costanti.GET_PRENOTAZIONI_DISPONIBILITA_MOBILE_TASK)] = Disponibilita;
            tasks[Programma.Mobile(Costanti.GET_LOCATION_TIPI_MOBILE_TASK)] = r => r.Dati.LocationTipi.Where(t => !t.Corso).Select(Dati.Copia<LocationTipo>).ToList();
            tasks[Programma.Mobile(Costanti.GET_CORSI_TIPI_MOBILE_TASK)] = r => r.Dati.LocationTipi.Where(t => t.Corso).Select(Dati.Copia<LocationTipo>).ToList();
            tasks[Programma.Mobile(Costanti.GET_LOCATIONS_BY_TIPO_MOBILE_TASK)] = Locations;
            tasks[Programma.Mobile(Costanti.GET_CORSI_BY_TIPO_MOBILE_TASK)] = Locations;
            tasks[Programma.Mobile(Costanti.GET_LOCATION_FROM_ID_OR_CODICE_MOBILE_TASK)] = r => r.Dati.Locations
                .Where(l => r["CodiceLocation"] != "" ? l.Codice == r["CodiceLocation"] : l.id == r.Intero("IdLocation")).Select(Dati.Copia<Location>).FirstOrDefault();
            tasks[Programma.Mobile(Costanti.GET_TURNI_DISPONIBILI_MOBILE_TASK)] = Turni;
            tasks[Programma.Mobile(Costanti.GET_CORSI_DISPONIBILI_MOBILE_TASK)] = Turni;
            tasks[Programma.Mobile(Costanti.SET_TURNO_PLANNER_MOBILE_TASK)] = PrenotaTurno;
            tasks[Programma.Mobile(Costanti.SET_CORSO_MOBILE_TASK)] = PrenotaTurno;
            tasks[Programma.Mobile(Costanti.GET_CONFIGURAZIONE_MOBILE_TASK)] = r => r.Dati.Configurazione;
            tasks[Programma.Mobile(Costanti.SEND_INFO_MAIL_MOBILE_TASK)] = r => Scrivi(r, r["Messaggio"]);
            tasks[Programma.Mobile(Costanti.SEND_PRENOTAZIONE_INFO_MAIL_MOBILE_TASK)] = r => r["Email"] != "" && Scrivi(r, string.Format(
                "Richiesta di prenotazione di {0} (tel. {1}) per il {2}, {3} persone.\n{4}", r["NomeCognome"], r["Telefono"], r["Data"], r["NumeroPersone"], r["Messaggio"]));
        }

        /// <summary>
        /// 0 in attesa, 1 confermata, 2 annullata, dallo stato che la prenotazione stessa calcola
        /// </summary>
        private static int Stato(PrenotazioneWeb prenotazione)
        {
            return prenotazione.Stato == Costanti.PRENOTAZIONE_WEB_STATO_ANNULLATA ? 2 : prenotazione.Stato == Costanti.PRENOTAZIONE_WEB_STATO_CONFERMATA ? 1 : 0;
        }

        private static PrenotazioneServer Registra(Richiesta r, PrenotazioneWeb testata, int idUtente, List<Vendite.Riga> righe)
        {
            var prenotazione = Dati.Copia<PrenotazioneServer>(testata);
            prenotazione.IdRef = Dati.NuovoId(r.Dati.Prenotazioni, p => p.IdRef);
            prenotazione.IdCliente = prenotazione.IdCliente > 0 ? prenotazione.IdCliente : idUtente;
            prenotazione.DataCreazione = DateTime.Now;
            prenotazione.CodicePrenotazione = "PR" + prenotazione.IdRef.ToString("D6");
            prenotazione.OreLimiteRichiestaAnnullamento = r.Dati.OreLimiteRichiestaAnnullamento;
            prenotazione.IdEsercente = prenotazione.IdEsercente ?? righe.Select(x => x.Articolo.IdEsercente).FirstOrDefault();
            prenotazione.Totale = Vendite.Prezza(r, righe).TotaleOrdine;
            int idRiga = r.Dati.Prenotazioni.SelectMany(p => p.Articoli ?? new List<PrenotazioneArticoloWeb>()).Select(a => a.IdRef).DefaultIfEmpty(0).Max();
            prenotazione.Articoli = righe.Select(x => new PrenotazioneArticoloWeb
            {
                IdRef = ++idRiga,
                IdPrenotazioneWeb = prenotazione.IdRef,
                IdArticolo = x.Articolo.IdRef,
                IdArticoloCategoria = x.Articolo.IdArticoloCategoria,
                Nome = x.Articolo.Nome,
                Quantita = x.Num,
                Prezzo = x.Articolo.PrezzoIvato,
                PrezzoOfferta = x.Articolo.PrezzoOffertaIvato,
                IdEsercente = x.Articolo.IdEsercente,
                NomeNegozio = r.Dati.Esercenti.First(e => e.IdRef == x.Articolo.IdEsercente).NomeNegozio,
                Stato = prenotazione.Stato
            }).ToList();
            r.Dati.Prenotazioni.Add(prenotazione);
            return prenotazione;
        }

        private static object CheckOut(Richiesta r)
        {
            var ordine = r.Json<PrenotazioneWebOrdine>("Ordine");
            var righe = Vendite.Righe(r, (ordine.Carrello ?? new List<PrenotazioneArticoloWeb>()).Select(a => Tuple.Create(a.IdArticolo ?? 0, (int)(a.Quantita ?? 1))));
            var nonPrenotabile = righe.FirstOrDefault(x => x.Articolo == null || !x.Articolo.Prenotabile);
            if (nonPrenotabile != null)
            {
                return new ResponseOrdine { Result = false, Error = "Prodotto non prenotabile" + (nonPrenotabile.Articolo != null ? ": " + nonPrenotabile.Articolo.Nome : "") };
            }
            var testate = (ordine.Prenotazioni ?? new List<PrenotazioneWeb>()).Concat(ordine.Prenotazione == null ? new PrenotazioneWeb[0] : new[] { ordine.Prenotazione });
            if (testate.Any(p => p.DataPrenotazione != null && !Liberi(r, p.IdEsercente ?? righe.Select(x => x.Articolo.IdEsercente).FirstOrDefault()).Contains(p.DataPrenotazione.Value)))
            {
                return new ResponseOrdine { Result = false, Error = "Data di prenotazione non disponibile" };
            }
            var nuove = new List<PrenotazioneServer>();
            if (ordine.Prenotazione != null)
            {
                nuove.Add(Registra(r, ordine.Prenotazione, ordine.IdUtente, righe));
            }
            foreach (var testata in ordine.Prenotazioni ?? new List<PrenotazioneWeb>())
            {
                nuove.Add(Registra(r, testata, ordine.IdUtente, new List<Vendite.Riga>()));
            }
            if (nuove.Count == 0)
            {
                return new ResponseOrdine { Result = false, Error = "Nessuna prenotazione nell'ordine" };
            }
            decimal totale = nuove.Sum(p => p.Totale);
            return new ResponseOrdine { Result = true, IdOrdine = nuove[0].IdRef, TotaleDaPagare = totale, DaPagare = totale > 0 };
        }

        private static object Annulla(Richiesta r)
        {
            var prenotazione = r.Dati.Prenotazioni.FirstOrDefault(p => p.IdRef == r.Intero("IdPrenotazione"));
            if (prenotazione == null || prenotazione.Annullata || prenotazione.RichiestaAnnullamento)
            {
                return new MobileUserResult { result = false, error = "Prenotazione sconosciuta o già annullata" };
            }
            prenotazione.RichiestaAnnullamento = true;
            prenotazione.DataRichiestaAnnullamento = DateTime.Now;
            return new MobileUserResult { result = true, id = prenotazione.IdRef, message = prenotazione.Stato };
        }

        /// <summary>
        /// Gli slot liberi dei prossimi 7 giorni: un orario dell'esercente, non passato e non gia' prenotato
        /// </summary>
        private static List<DateTime> Liberi(Richiesta r, int? idEsercente)
        {
            var esercente = r.Dati.Esercenti.FirstOrDefault(e => e.IdRef == idEsercente);
            var occupati = r.Dati.Prenotazioni.Where(p => p.IdEsercente == idEsercente && !p.Annullata).Select(p => p.DataPrenotazione).ToList();
            return Enumerable.Range(0, 7).Select(d => DateTime.Today.AddDays(d)).SelectMany(giorno => (esercente == null ? new List<Orario>() : esercente.Orari)
                .Where(o => o.ValeIl(giorno)).Select(o => o.Alle(giorno, o.Inizio))).Where(ora => ora > DateTime.Now && !occupati.Contains(ora)).OrderBy(ora => ora).ToList();
        }

        private static object Disponibilita(Richiesta r)
        {
            return Liberi(r, r.Intero("IdEsercente")).GroupBy(ora => ora.Date).Select(giorno => new PrenotazioneDisponibilita
            {
                GiornoSettimana = GIORNI[(int)giorno.Key.DayOfWeek],
                Nome = giorno.Key.ToString("dd/MM/yyyy"),
                Slot = giorno.Select(ora => new SlotPrenotazioneDisponibilita { DataOra = ora }).ToList()
            }).ToList();
        }

        private static object Locations(Richiesta r)
        {
            return r.Dati.Locations.Where(l => l.IdLocationTipo == r.Intero("IdLocationTipo")).Select(Dati.Copia<Location>).ToList();
        }

        private static List<PrenotazioneServer> Iscritti(Richiesta r, int idLocation, DateTime inizio)
        {
            return r.Dati.Prenotazioni.Where(p => p.IdLocation == idLocation && p.DataPrenotazione == inizio && !p.Annullata).ToList();
        }

        private static object Turni(Richiesta r)
        {
            var giorno = r.Data("Data").Date;
            int cliente = r.Intero("IdCliente");
            var ids = r["IdLocations"] != "" ? r.Ids("IdLocations") : new List<int> { r.Intero("IdLocation") };
            return new TurniPlanner
            {
                turniDisponibili = r.Dati.Locations.Where(l => ids.Contains(l.id)).SelectMany(l => l.Turni.Select((orario, i) => new { l, orario, i })).Where(x => x.orario.ValeIl(giorno)).Select(x =>
                {
                    var iscritti = Iscritti(r, x.l.id, x.orario.Alle(giorno, x.orario.Inizio));
                    return new Turno
                    {
                        id = x.l.id * 100 + x.i + 1,
                        Descrizione = x.l.Nome,
                        IdLocation = x.l.id,
                        DataInizio = x.orario.Alle(giorno, x.orario.Inizio),
                        DataFine = x.orario.Alle(giorno, x.orario.Fine),
                        MinUsers = x.orario.MinUsers,
                        MaxUsers = x.orario.MaxUsers,
                        CurrentUsers = iscritti.Count,
                        Prenotata = cliente > 0 && iscritti.Any(p => p.IdCliente == cliente),
                        ListaLocations = new List<int> { x.l.id }
                    };
                }).OrderBy(t => t.DataInizio).ToList(),
                plannersday = r.Dati.Prenotazioni.Where(p => cliente > 0 && p.IdCliente == cliente && p.IdLocation != null && !p.Annullata
                        && p.DataPrenotazione.Value.Year == giorno.Year && p.DataPrenotazione.Value.Month == giorno.Month)
                    .Select(p => p.DataPrenotazione.Value.Date).Distinct().OrderBy(d => d).Select(d => new DataPlanner { DataBusy = d }).ToList()
            };
        }

        private static object PrenotaTurno(Richiesta r)
        {
            var data = r.Data("Data");
            var location = r.Dati.Locations.FirstOrDefault(l => l.id == r.Intero("IdLocation"));
            var orario = location == null ? null : location.Turni.FirstOrDefault(o => o.ValeIl(data) && o.Alle(data, o.Inizio) == data);
            if (orario == null || data <= DateTime.Now)
            {
                return new MobileUserResult { result = false, error = "Nessun turno a quest'ora" };
            }
            var ordine = r.Json<PrenotazioneWebOrdine>("Ordine");
            var iscritti = Iscritti(r, location.id, data);
            if (orario.MaxUsers > 0 && iscritti.Count >= orario.MaxUsers)
            {
                return new MobileUserResult { result = false, error = "Turno al completo" };
            }
            if (iscritti.Any(p => p.IdCliente == ordine.IdUtente))
            {
                return new MobileUserResult { result = false, error = "Turno già prenotato" };
            }
            var prenotazione = Registra(r, ordine.Prenotazioni[0], ordine.IdUtente, new List<Vendite.Riga>());
            prenotazione.IdLocation = location.id;
            prenotazione.LocationNome = location.Nome;
            prenotazione.LocationTipoNome = r.Dati.LocationTipi.Where(t => t.id == location.IdLocationTipo).Select(t => t.Nome).FirstOrDefault();
            prenotazione.PlannerDurata = (orario.Alle(data, orario.Fine) - data).TotalMinutes.ToString();
            prenotazione.NoteCliente = r["Note"];
            return new MobileUserResult { result = true, id = prenotazione.IdRef, message = prenotazione.CodicePrenotazione };
        }

        /// <summary>
        /// La mail va al destinatario (o all'indirizzo del network) e, se chiesto, in copia al mittente
        /// </summary>
        private static bool Scrivi(Richiesta r, string testo)
        {
            r.Dati.Invia(r["Destinatario"] != "" ? r["Destinatario"] : r.Dati.EmailNetwork, r["Oggetto"], "Da " + r["Email"] + ":\n" + testo);
            bool alMittente;
            if (bool.TryParse(r["AlMittente"], out alMittente) && alMittente && r["Email"] != "")
            {
                r.Dati.Invia(r["Email"], "Copia: " + r["Oggetto"], testo);
            }
            return true;
        }
    }
}
