/*
 * Tests bookings end to end against the backend from ConServer. It covers a cart of bookable
 * products through pricing, checkout, status lists and cancellation, then booking types and free
 * slots, the court planner, weekly courses, and the informational and booking mails. Dates are
 * built relative to today, so the slot and course-day expectations hold on any run. Calls the
 * library starts without awaiting, GetConfig and SendInfoMail, are followed by Attendi, which
 * polls until their effect appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorberioServer;
using Xunit;

namespace QuaveVan.Tests
{
    public class PrenotazioniTests : ConServer
    {
        /// <summary>
        /// Midnight of tomorrow. Tests add hours to reach a slot, for example DOMANI.AddHours(20)
        /// for the 20:00 slot.
        /// </summary>
        private static readonly DateTime DOMANI = DateTime.Today.AddDays(1);
        /// <summary>
        /// Always a Monday 7 to 13 days away. If today is Wednesday, (1 - 3 + 7) % 7 = 5, and
        /// adding 7 gives 12 days. If today is Monday, the result is 7 days.
        /// </summary>
        private static readonly DateTime LUNEDI = DateTime.Today.AddDays(((int)DayOfWeek.Monday - (int)DateTime.Today.DayOfWeek + 7) % 7 + 7);

        /// <summary>
        /// Builds a Prenotazione from the fetched article with Dati.Copia, then sets the requested
        /// quantity.
        /// </summary>
        private static async Task<Prenotazione> DaPrenotare(int idArticolo, int num)
        {
            var prenotazione = Dati.Copia<Prenotazione>(await DorberioService.GetArticolo(idArticolo));
            prenotazione.Num = num;
            return prenotazione;
        }

        /// <summary>
        /// Every order uses user 1, merchant 1, booking type 1 and quantity 2, so only the article
        /// and the date vary between calls.
        /// </summary>
        private static PrenotazioneWebOrdine Ordine(int idArticolo, DateTime data)
        {
            return new PrenotazioneWebOrdine
            {
                IdUtente = 1,
                Prenotazione = new PrenotazioneWeb { IdEsercente = 1, IdPrenotazioneWebTipo = 1, DataPrenotazione = data, Quantita = 2 },
                Carrello = new List<PrenotazioneArticoloWeb> { new PrenotazioneArticoloWeb { IdArticolo = idArticolo, Quantita = 2 } }
            };
        }

        [Fact]
        public async Task PrenotazioneDiProdottiDalCarrelloAllAnnullamento()
        {
            await Accedi();
            // The cart holds article 1 twice and article 6 once. That is 3 items and 53 in total,
            // all available, from merchants 1 and 3.
            Variabili.prenotazioni = new List<Prenotazione> { await DaPrenotare(1, 2), await DaPrenotare(6, 1) };
            Assert.Equal(3, Variabili.GetTotaleProdottiPrenotazioni());
            Assert.Equal(53m, Variabili.GetTotalePrezzoPrenotazioni());
            Assert.Equal("", Variabili.CheckDisponibilitaPrenotazioneProdotti());
            Assert.Equal(new[] { 1, 3 }, Variabili.GetListaPrenotazioneEsercentiIds());

            var conto = await DorberioService.InitPrenotaWeb(1, Variabili.prenotazioni);
            // The totals before checkout are 53 plus 3 shipping, which makes 56, and the usable
            // points equal that order total.
            Assert.Equal(new[] { 53m, 3m, 56m, 56m }, new[] { conto.Totale, conto.Spedizione, conto.TotaleOrdine, conto.PuntiUtilizzabili });

            // Checkout for tomorrow at 20:00 is accepted. It creates a booking that waits for
            // confirmation and can still be cancelled.
            var esito = await DorberioService.CheckOutPrenotazioneWeb(Ordine(1, DOMANI.AddHours(20)));
            Assert.True(esito.Result);
            Assert.Equal(16m, esito.TotaleDaPagare);
            var prenotazione = await DorberioService.GetPrenotazione(esito.IdOrdine);
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_CONFERMA, prenotazione.Stato);
            Assert.True(prenotazione.annullabile);
            Assert.Equal("Pizza Margherita", Assert.Single(prenotazione.Articoli).Nome);
            // This booking carries its own code, so GetCodicePrenotazioneWeb returns that code as
            // it is.
            Assert.Equal("PR000003", ClienteDAO.GetCodicePrenotazioneWeb(prenotazione));
            // The new booking is the only one waiting. Bookings 1 and 2 are expected to be
            // confirmed and cancelled respectively.
            Assert.Equal(new[] { esito.IdOrdine }, (await DorberioService.GetPrenotazioniInAttesa()).Select(p => p.IdRef));
            Assert.Equal(new[] { 1 }, (await DorberioService.GetPrenotazioniConfermate()).Select(p => p.IdRef));
            Assert.Equal(new[] { 2 }, (await DorberioService.GetPrenotazioniAnnullate()).Select(p => p.IdRef));
            // No request sent so far carried XDEBUG in its query, as recorded by ConServer's
            // middleware.
            Assert.DoesNotContain(Query, q => q.Contains("XDEBUG"));

            // A cancellation request moves the booking to waiting for cancellation. Asking a
            // second time fails, and so does asking for booking 2.
            Assert.True((await DorberioService.RichiediAnnullamentoPrenotazione(esito.IdOrdine)).result);
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_ANNULLAMENTO, (await DorberioService.GetPrenotazione(esito.IdOrdine)).Stato);
            Assert.False((await DorberioService.RichiediAnnullamentoPrenotazione(esito.IdOrdine)).result);
            Assert.False((await DorberioService.RichiediAnnullamentoPrenotazione(2)).result);

            // Article 3 is not bookable, so checkout fails with its name in the error. The booking
            // count stays at 3: the two existing bookings plus the one created above.
            var rifiutata = await DorberioService.CheckOutPrenotazioneWeb(Ordine(3, DOMANI.AddHours(20)));
            Assert.False(rifiutata.Result);
            Assert.Equal("Prodotto non prenotabile: Birra artigianale", rifiutata.Error);
            Assert.Equal(3, Dati.Prenotazioni.Count);
        }

        [Fact]
        public async Task TipiModalitaESlotLiberi()
        {
            Assert.Equal(new[] { "TAVOLO", "ASPORTO", "DOMICILIO" }, (await DorberioService.GetTipiPrenotazione()).Select(t => t.codice));
            Assert.Equal(new[] { "In negozio", "Carta di credito" }, (await DorberioService.GetModalitaPagamentoPrenotazione()).Select(m => m.nome));

            // Reads tomorrow's free slot times from merchant 1's availability, finding the day by
            // its dd/MM/yyyy name.
            Func<Task<List<DateTime>>> domani = async () => (await DorberioService.GetPrenotazioneDisponibilita(1)).Single(g => g.Nome == DOMANI.ToString("dd/MM/yyyy")).Slot.Select(s => s.DataOra).ToList();
            Assert.Equal(new[] { 19, 20, 21 }.Select(h => DOMANI.AddHours(h)), await domani());
            // Booking the 20:00 slot removes it from tomorrow's free slots.
            Assert.True((await DorberioService.CheckOutPrenotazioneWeb(Ordine(2, DOMANI.AddHours(20)))).Result);
            Assert.Equal(new[] { 19, 21 }.Select(h => DOMANI.AddHours(h)), await domani());
            // Either 6 or 7 available days is accepted.
            Assert.InRange((await DorberioService.GetPrenotazioneDisponibilita(1)).Count, 6, 7);
            // Merchant 2 is expected to have no availability at all, and merchant 3 no Sunday.
            Assert.Empty(await DorberioService.GetPrenotazioneDisponibilita(2));
            Assert.DoesNotContain(await DorberioService.GetPrenotazioneDisponibilita(3), g => g.GiornoSettimana == "domenica");
        }

        [Fact]
        public async Task PlannerDeiCampi()
        {
            await Accedi();
            // There is one location type with two courts, and the lookups by id and by code must
            // agree with that list.
            Assert.Equal("Campi da tennis", Assert.Single(await DorberioService.GetLocationTipi()).Nome);
            var campi = await DorberioService.GetLocationsByTipo(1);
            Assert.Equal(new[] { "Campo 1", "Campo 2" }, campi.Select(l => l.Nome));
            Assert.Equal("Campo 2", (await DorberioService.GetLocationById(2)).Nome);
            Assert.Equal(1, (await DorberioService.GetLocationByCodice("CAMPO1")).id);
            Assert.Equal(3, (await DorberioService.GetTurniDisponibili(campi, DOMANI)).turniDisponibili.Count);

            // After booking court 1 at 20:00 with a note, that shift shows as booked with one
            // participant out of a maximum of one, and tomorrow appears as the only busy day.
            Assert.True((await DorberioService.SetPlanner(1, DOMANI.AddHours(20), "racchette a noleggio")).result);
            var turni = await DorberioService.GetTurniDisponibili(1, DOMANI);
            var sera = turni.turniDisponibili.Single(t => t.DataInizio == DOMANI.AddHours(20));
            Assert.True(sera.Prenotata);
            Assert.Equal("1 iscritti [min 1 - MAX 1]", sera.GetLabelPartecipanti());
            Assert.False(turni.turniDisponibili.Single(t => t.DataInizio == DOMANI.AddHours(9)).Prenotata);
            Assert.Equal(DOMANI, Assert.Single(turni.plannersday).DataBusy);
            // The planner booking also appears among pending bookings, with its court name and
            // note.
            Assert.Contains(await DorberioService.GetPrenotazioniInAttesa(), p => p.LocationNome == "Campo 1" && p.NoteCliente == "racchette a noleggio");

            // Three cases give three different errors. The same customer books the 9:00 shift
            // twice, then asks for an hour that has no shift, and then a second customer asks for
            // the full 20:00 shift.
            Assert.True((await DorberioService.SetPlanner(1, DOMANI.AddHours(9), "")).result);
            Assert.Equal("Turno già prenotato", (await DorberioService.SetPlanner(1, DOMANI.AddHours(9), "")).error);
            Assert.Equal("Nessun turno a quest'ora", (await DorberioService.SetPlanner(1, DOMANI.AddHours(15), "")).error);
            await Accedi("luca", "verdi!");
            Assert.Equal("Turno al completo", (await DorberioService.SetPlanner(1, DOMANI.AddHours(20), "")).error);

            // Clears the flag locally, then GetConfig reloads the configuration in the background.
            // Attendi waits until the reloaded value sets the flag back to true.
            Config.PlannerLoginRichiesto = false;
            DorberioService.GetConfig();
            Attendi(() => Config.PlannerLoginRichiesto);
        }

        [Fact]
        public async Task CorsiSoloNeiGiorniDelCorso()
        {
            await Accedi();
            Assert.Equal("Corsi di yoga", Assert.Single(await DorberioService.GetCorsiTipi()).Nome);
            var corsi = await DorberioService.GetCorsiByTipo(2);
            Assert.Equal(new[] { "Yoga base", "Yoga avanzato" }, corsi.Select(l => l.Nome));
            // Both yoga courses run on the Monday, and course 3 has nothing the day after, so
            // courses only appear on their own weekdays.
            Assert.Equal(2, (await DorberioService.GetCorsiDisponibili(corsi, LUNEDI)).turniDisponibili.Count);
            Assert.Empty((await DorberioService.GetCorsiDisponibili(3, LUNEDI.AddDays(1))).turniDisponibili);

            // AddHours(18.5) gives 18:30 on the Monday. After joining, the shift counts one user
            // and shows as booked.
            Assert.True((await DorberioService.SetCorso(3, LUNEDI.AddHours(18.5), "")).result);
            var corso = Assert.Single((await DorberioService.GetCorsiDisponibili(3, LUNEDI)).turniDisponibili);
            Assert.Equal(1, corso.CurrentUsers);
            Assert.True(corso.Prenotata);
        }

        [Fact]
        public async Task MailInformativeEDiPrenotazione()
        {
            // The call is not awaited, so Attendi waits for two mails. The first goes to the
            // address in the last argument and the second to the address in the second argument,
            // in that order.
            DorberioService.SendInfoMail("Orari", "mario.rossi@example.com", "Siete aperti a Natale?", true, "giulia@example.com");
            Attendi(() => Dati.Posta.Count == 2);
            Assert.Equal(new[] { "giulia@example.com", "mario.rossi@example.com" }, Dati.Posta.Select(m => m.Destinatario));
            Assert.Contains("Siete aperti a Natale?", Dati.Posta[1].Testo);

            var richiesta = new PrenotazioneEmail { Oggetto = "Tavolo", Email = "luca@example.com", NomeCognome = "Luca Verdi", Telefono = "333", Data = "24/12/2026 20:00", NumeroPersone = 4 };
            // The booking request goes to the backend's own address, not the requester's, with the
            // name, phone, date and party size in the body.
            Assert.True(await DorberioService.SendPrenotazioneMail(false, richiesta));
            Assert.Equal("info@dorberio.example", Dati.Posta[2].Destinatario);
            Assert.Contains("Luca Verdi (tel. 333) per il 24/12/2026 20:00, 4 persone", Dati.Posta[2].Testo);

            richiesta.Email = "";
            // With an empty requester address the mail is refused and nothing is sent, so the
            // count stays at 3.
            Assert.False(await DorberioService.SendPrenotazioneMail(true, richiesta));
            Assert.Equal(3, Dati.Posta.Count);
        }
    }
}
