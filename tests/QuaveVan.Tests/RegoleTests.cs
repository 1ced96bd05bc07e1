/*
 * Tests client-side rules that need no backend. It covers configuration and privacy text read from
 * resources, cart and booking totals over the static Variabili lists, booking status, turn labels,
 * merchant bonus periods, the update check and order codes. Several tests change static state,
 * such as Variabili, the shared configuration and ClienteDAO.User. For that reason the assembly
 * attribute below runs the tests one at a time.
 */
using System;
using System.Collections.Generic;
using QuaveVan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaveVan.Tests
{
    public class RegoleTests
    {
        [Fact]
        public void ImpostazioniEInformativaSiLeggonoDalleRisorse()
        {
            var config = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData();
            // An empty merchant code is expected here, which relies on CatalogoTests restoring it
            // after changing it.
            Assert.StartsWith("http://127.0.0.1:", config.BaseUrl);
            Assert.Equal("", config.CodiceEsercente);
            Assert.True(AcquistoData.Instance.GetData().SpedizioneMultipla);
            Assert.NotNull(PrenotazioneData.Instance.GetData());
            Assert.NotNull(RegistrazioneData.Instance.GetData());
            Assert.NotEmpty(HomeData.Instance.GetData());
            Assert.NotEmpty(MenuData.Instance.GetData());
            Assert.NotNull(PromozioneData.Instance.GetData());
            Assert.NotNull(ParenteData.Instance.GetData());

            // The policy text is a template filled from the configuration. The app name, email and
            // phone must appear in it, and no "{" may remain.
            string testo = PrivacyPolicy.GetText();
            Assert.Contains(config.AppName, testo);
            Assert.Contains(config.Email, testo);
            Assert.Contains(config.Telefono, testo);
            Assert.DoesNotContain("{", testo);
        }

        [Fact]
        public void TotaliDelCarrelloConESenzaSpedizioneMultipla()
        {
            // The second item has Num 0 yet counts as one. That gives 2 + 1 = 3 items and a cost
            // of 1000 × 2 + 2.5 = 2002.50.
            Variabili.acquisti = new List<Acquisto>
            {
                new Acquisto { PrezzoOffertaIvato = 1000m, CostoSpedizione = 5m, Num = 2 },
                new Acquisto { PrezzoOffertaIvato = 2.5m, CostoSpedizione = 1m, Num = 0 }
            };
            var multipla = new AcquistoConfigurazione { SpedizioneMultipla = true };
            Assert.Equal("3", Variabili.GetTotaleProdottiAcquisti(multipla));
            Assert.Equal("2.002,50 €", Variabili.GetCostoAcquisti(multipla));
            // With multiple shipping each unit pays its own shipping: 5 × 2 + 1 × 1 = 11, for a
            // total of 2013.50. Amounts use a dot for thousands, a comma for decimals and the €
            // sign.
            Assert.Equal("11,00 €", Variabili.GetCostoSpedizioneAcquisti(multipla));
            Assert.Equal("2.013,50 €", Variabili.GetTotalePrezzoAcquisti(multipla));

            // Without multiple shipping, shipping costs 0 and the total equals the goods cost.
            var singola = new AcquistoConfigurazione { SpedizioneMultipla = false };
            Assert.Equal("0,00 €", Variabili.GetCostoSpedizioneAcquisti(singola));
            Assert.Equal("2.002,50 €", Variabili.GetTotalePrezzoAcquisti(singola));
        }

        [Fact]
        public void TotaliEDisponibilitaDellePrenotazioni()
        {
            var ingrediente = new Articolo { PrezzoOffertaIvato = 1m, Ingrediente = 0 };
            var incluso = new Articolo { PrezzoOffertaIvato = 9m, Ingrediente = 1 };
            Variabili.prenotazioni = new List<Prenotazione>
            {
                new Prenotazione { Nome = "Pizza", IdEsercente = 3, PrezzoOffertaIvato = 6m, Num = 2, Disponibilita = 1,
                    IngredientiSelezionati = new List<Articolo> { ingrediente, incluso },
                    IngredientiBase = new List<Articolo> { new Articolo { PrezzoOffertaIvato = 50m } } },
                new Prenotazione { Nome = "Visita", PrezzoOffertaIvato = 20m, Num = 1, Disponibilita = 0, PrenotabileSenzaDisponibilita = true,
                    IngredientiBase = new List<Articolo> { ingrediente } },
                new Prenotazione { Nome = "Torta", IdEsercente = 3, PrezzoOffertaIvato = 10m, Num = 3 }
            };

            // Items are 2 + 1 + 3 = 6. Pizza costs 6 + 1 = 7 per unit, since neither the 9 with
            // Ingrediente 1 nor the 50 base ingredient is added. Visita costs 20 + 1 from its base
            // ingredient, and Torta 10 × 3.
            Assert.Equal(6, Variabili.GetTotaleProdottiPrenotazioni());
            Assert.Equal(2 * 7m + 21m + 30m, Variabili.GetTotalePrezzoPrenotazioni());
            // Merchant ids are distinct and in first-seen order, and Visita has no merchant, so it
            // contributes 0.
            Assert.Equal(new List<int> { 3, 0 }, Variabili.GetListaPrenotazioneEsercentiIds());
            // Pizza asks for 2 with 1 available, so it is listed. Visita has none available, but
            // PrenotabileSenzaDisponibilita keeps it off the list.
            Assert.Equal("Numero di prodotti richiesti maggiore della loro disponibilità:\nPizza", Variabili.CheckDisponibilitaPrenotazioneProdotti());

            Variabili.prenotazioni.RemoveAt(0);
            Assert.Equal("", Variabili.CheckDisponibilitaPrenotazioneProdotti());
        }

        [Fact]
        public void StatoDellaPrenotazioneEIlPiuRecente()
        {
            // Booked an hour ago with a 24-hour cancellation limit, the booking is waiting for
            // confirmation and can still be cancelled.
            var prenotazione = new PrenotazioneWeb { DataPrenotazione = DateTime.UtcNow.AddHours(-1), OreLimiteRichiestaAnnullamento = 24 };
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_CONFERMA, prenotazione.Stato);
            Assert.True(prenotazione.annullabile);

            // A confirmation followed by a later cancellation request gives the
            // waiting-for-cancellation status, and the booking is no longer cancellable.
            prenotazione.Confermata = true;
            prenotazione.DataConferma = new DateTime(2026, 1, 2);
            prenotazione.RichiestaAnnullamento = true;
            prenotazione.DataRichiestaAnnullamento = new DateTime(2026, 1, 3);
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_ANNULLAMENTO, prenotazione.Stato);
            Assert.False(prenotazione.annullabile);

            // A cancellation dated before the request does not replace the
            // waiting-for-cancellation status.
            prenotazione.Annullata = true;
            prenotazione.DataAnnullamento = new DateTime(2026, 1, 1);
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_ANNULLAMENTO, prenotazione.Stato);

            // Without the request, the confirmation is newer than the cancellation, so the status
            // is confirmed. At 30 hours the 24-hour limit has passed.
            prenotazione.RichiestaAnnullamento = false;
            Assert.Equal(Costanti.PRENOTAZIONE_WEB_STATO_CONFERMATA, prenotazione.Stato);
            prenotazione.DataPrenotazione = DateTime.UtcNow.AddHours(-30);
            Assert.False(prenotazione.annullabile);
        }

        [Fact]
        public void EtichettaPartecipantiDelTurno()
        {
            var config = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData();
            // The flag lives on the shared configuration, so its value is saved here and restored
            // in finally.
            bool iscritti = config.VisualizzaIscritti;
            try
            {
                config.VisualizzaIscritti = true;
                // When iscritti are shown, the min and max parts are appended only when those
                // limits are set.
                Assert.Equal("3 iscritti", new Turno { CurrentUsers = 3 }.GetLabelPartecipanti());
                Assert.Equal("3 iscritti [min 2]", new Turno { CurrentUsers = 3, MinUsers = 2 }.GetLabelPartecipanti());
                Assert.Equal("3 iscritti [MAX 8]", new Turno { CurrentUsers = 3, MaxUsers = 8 }.GetLabelPartecipanti());

                config.VisualizzaIscritti = false;
                // When iscritti are hidden, the label says whether the minimum is reached: 2 users
                // against a minimum of 2 is active, while 2 against a minimum of 4 is waiting.
                Assert.Equal("Corso attivo [min 2 - MAX 8]", new Turno { CurrentUsers = 2, MinUsers = 2, MaxUsers = 8 }.GetLabelPartecipanti());
                Assert.Equal("In attesa di attivazione [min 4 - MAX 8]", new Turno { CurrentUsers = 2, MinUsers = 4, MaxUsers = 8 }.GetLabelPartecipanti());
            }
            finally
            {
                config.VisualizzaIscritti = iscritti;
            }
        }

        [Fact]
        public void BonusDellEsercenteSoloNelPeriodo()
        {
            var oggi = DateTime.Now;
            // Bonus applies inside its period and BonusBase otherwise. With only a future end date
            // the bonus applies, with only a future start it does not, and with no dates at all
            // BonusBase is returned.
            Assert.Equal(10m, new Esercente { BonusBase = 2m, Bonus = 10m, BonusDataInizio = oggi.AddDays(-1), BonusDataFine = oggi.AddDays(1) }.prendiBonus());
            Assert.Equal(2m, new Esercente { BonusBase = 2m, Bonus = 10m, BonusDataInizio = oggi.AddDays(-3), BonusDataFine = oggi.AddDays(-1) }.prendiBonus());
            Assert.Equal(10m, new Esercente { BonusBase = 2m, Bonus = 10m, BonusDataFine = oggi.AddDays(1) }.prendiBonus());
            Assert.Equal(2m, new Esercente { BonusBase = 2m, Bonus = 10m, BonusDataInizio = oggi.AddDays(1) }.prendiBonus());
            Assert.Equal(2m, new Esercente { BonusBase = 2m, Bonus = 10m }.prendiBonus());
        }

        [Fact]
        public void AggiornareSoloConQualcheRigaCambiata()
        {
            // The counts are strings, and a single non-zero count is enough to require an update.
            Assert.False(new Aggiornamenti { Inserted = "0", Deleted = "0", Updated = "0" }.Aggiornare());
            Assert.True(new Aggiornamenti { Inserted = "0", Deleted = "2", Updated = "0" }.Aggiornare());
        }

        [Fact]
        public void CodiciDiOrdinePrenotazioneEPromozione()
        {
            ClienteDAO.User = new Cliente { IdRef = 42 };
            // The sale code joins id 17 and user 42, each padded to six digits. The booking code
            // adds a leading 1 and the promotion code a leading 2, unless the booking already has
            // its own code.
            Assert.Equal("000017000042", ClienteDAO.GetCodiceVenditaWeb(new VenditaWeb { IdRef = 17 }));
            Assert.Equal("1000017000042", ClienteDAO.GetCodicePrenotazioneWeb(new PrenotazioneWeb { IdRef = 17 }));
            Assert.Equal("PR-9", ClienteDAO.GetCodicePrenotazioneWeb(new PrenotazioneWeb { IdRef = 17, CodicePrenotazione = "PR-9" }));
            Assert.Equal("2000005000042", ClienteDAO.GetCodicePromozione(new Promozione { id = 5 }));

            // Without a logged-in user the sale code is empty.
            ClienteDAO.User = null;
            Assert.Equal("", ClienteDAO.GetCodiceVenditaWeb(new VenditaWeb { IdRef = 17 }));
        }
    }
}
