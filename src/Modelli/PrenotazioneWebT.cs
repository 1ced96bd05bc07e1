/*
 * Models a web booking that is exchanged as JSON and stored through SQLite: customer, type, dates,
 * cancellation limits, flags, delivery address, totals and booked item lines. Dates and flags go
 * through custom converters, and two JSON keys are mapped by name. Two computed properties are
 * marked [Ignore], so SQLite skips them. Stato picks the state whose flag has the latest date.
 * annullabile allows cancellation only for a confirmed or pending booking that is still inside an
 * hour window measured from DataPrenotazione.
 */
using Newtonsoft.Json;
using SQLite;

namespace QuaveVan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PrenotazioneWeb : Base
    {
        public int IdCliente { get; set; }

        /// <summary>
        /// The JSON key differs from the property name, so the attribute binds the
        /// id_prenotazione_tipo field here.
        /// </summary>
        [JsonProperty("id_prenotazione_tipo")]
        public int IdPrenotazioneWebTipo { get; set; }

        /// <summary>
        /// Each date field is read and written through DataConverter rather than the default JSON
        /// date handling.
        /// </summary>
        [JsonConverter(typeof(DataConverter))]
        public DateTime DataCreazione { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime? DataAnnullamento { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime? DataRichiestaAnnullamento { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime? DataPrenotazione { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime? DataConferma { get; set; }

        /// <summary>
        /// annullabile uses this as the most hours that may pass after DataPrenotazione for
        /// cancellation to be allowed.
        /// </summary>
        public int OreLimiteRichiestaAnnullamento { get; set; }

        public int OreFineAnnullamento { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime DataFineAnnullamento { get; set; }

        /// <summary>
        /// Flags are read through BoolConverter; Annullata, RichiestaAnnullamento and Confermata
        /// drive Stato only when their matching dates are also set.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        public bool PrenotazioneAnnullabile { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool Confermata { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool Annullata { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool RichiestaAnnullamento { get; set; }

        public int Quantita { get; set; }

        public string Note { get; set; }

        public string NoteGestore { get; set; }

        public string NoteCliente { get; set; }

        public string Origine { get; set; }

        [JsonProperty("pagamento_tipo")]
        public string PagamentoTipo { get; set; }

        public string NomeDestinatario { get; set; }

        public string RecapitoTelefonico { get; set; }

        public string Indirizzo { get; set; }

        public string CAP { get; set; }

        public int? IdComune { get; set; }

        public string NomeComune { get; set; }

        public decimal Latitudine { get; set; }

        public decimal Longitudine { get; set; }

        public int? IdEsercente { get; set; }

        public decimal Totale { get; set; }

        public string Dettaglio { get; set; }

        public string PlannerDurata { get; set; }

        public string CodicePrenotazione { get; set; }

        public decimal ImportoRicevuto { get; set; }

        public string StatoPagamento { get; set; }

        public decimal ImportoDaPagare { get; set; }

        public string LocationTipoNome { get; set; }

        public string LocationNome { get; set; }

        public string CodicePrenotazioneWebTipo { get; set; }

        public List<PrenotazioneArticoloWeb> Articoli { get; set; }

        public List<int> CodiciIds { get; set; }

        public decimal PuntiUtilizzati { get; set; }

        public decimal MonetaComplementareUtilizzata { get; set; }

        public decimal WalletUtilizzati { get; set; }

        /// <summary>
        /// [Ignore] stops SQLite from mapping this computed value to a column.
        /// </summary>
        [Ignore]
        public string Stato
        {
            get
            {
                // A flag counts only when its date is also present; a raised flag without a date,
                // or a date without its flag, is left out.
                var stati = new Dictionary<string, DateTime>();
                if (Annullata) { if (DataAnnullamento.HasValue) { stati.Add(Costanti.PRENOTAZIONE_WEB_STATO_ANNULLATA, DataAnnullamento.Value); } }
                if (RichiestaAnnullamento) { if (DataRichiestaAnnullamento.HasValue) { stati.Add(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_ANNULLAMENTO, DataRichiestaAnnullamento.Value); } }
                if (Confermata) { if (DataConferma.HasValue) { stati.Add(Costanti.PRENOTAZIONE_WEB_STATO_CONFERMATA, DataConferma.Value); } }

                // The entry with the latest date wins. For example, confirmed at 10:00 and a
                // cancellation request at 12:00 yield the awaiting-cancellation state.
                string nomeStato = stati.Select(x => new {Stato = x.Key, Data = x.Value}).OrderBy(x => x.Data).Select(x => x.Stato).LastOrDefault();
                // When no flag has a date, the booking falls back to the awaiting-confirmation
                // state.
                if (string.IsNullOrEmpty(nomeStato))
                {
                    nomeStato = Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_CONFERMA;
                }
                return nomeStato;
            }
        }

        public string DescrizioneStato { get; set; }

        [Ignore]
        public bool annullabile
        {
            get
            {
                // The state is computed once and reused for both comparisons below.
                string stato = this.Stato;
                bool entroLimite = false;
                // Without a booking date, entroLimite stays false, so the booking can never be
                // cancelled.
                if (DataPrenotazione.HasValue)
                {
                    try
                    {
                        // The current UTC time is compared with the stored date. For example, a
                        // booking 5 hours ago with a limit of 24 gives 5 <= 24, which is true. A
                        // booking date in the future gives negative hours, which also passes. Any
                        // exception leaves entroLimite false.
                        entroLimite = (DateTime.UtcNow - DataPrenotazione.Value).TotalHours <= OreLimiteRichiestaAnnullamento;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Cancelled and cancellation-requested bookings fail this test, whatever the time
                // window.
                return (stato.Equals(Costanti.PRENOTAZIONE_WEB_STATO_CONFERMATA) || stato.Equals(Costanti.PRENOTAZIONE_WEB_STATO_ATTESA_CONFERMA)) && entroLimite;
            }
        }
    }
}
