/*
 * Keeps app-wide state in static members: update flags, the device position, login credentials,
 * favourite ids and the in-memory lists of bookings and purchases. The helper methods read those
 * lists to produce totals, distinct merchant ids and an availability message. Their results
 * reflect whatever the lists hold at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveVan
{
    public class Variabili
    {
        public static bool AggiornaApp = false;
        public static string LinkAggiornamentoApp;

        public static double lat { get; set; }
        public static double lng { get; set; }

        public static string Username;
        public static string Password;
        public static bool Login;

        /// <summary>
        /// ToString uses the current culture, which can write a comma as the decimal separator.
        /// Replacing it gives the dot form, such as 45.07 instead of 45,07.
        /// </summary>
        public static String latAsString()
        {
            return Variabili.lat.ToString().Replace(",",".");
        }
        public static String lngAsString()
        {
            return Variabili.lng.ToString().Replace(",", ".");
        }


        public static List<int> preferiti = new List<int>();

        // PRENOTAZIONI
        public static List<Prenotazione> prenotazioni = new List<Prenotazione>();
        /// <summary>
        /// Returns distinct merchant ids in order of first appearance; bookings without a merchant
        /// are collected once under 0. An error returns whatever was gathered so far. Example: ids
        /// 3, null, 3 and 5 give [3, 0, 5].
        /// </summary>
        public static List<int> GetListaPrenotazioneEsercentiIds()
        {
            List<int> ids = new List<int>();
            try
            {
                if (prenotazioni != null && prenotazioni.Count > 0)
                {
                    foreach (Prenotazione e in prenotazioni)
                    {
                        if (e.IdEsercente != null)
                        {
                            if (!ids.Contains((int)e.IdEsercente))
                            {
                                ids.Add((int)e.IdEsercente);
                            }
                        }
                        else
                        {
                            if (e.IdEsercente == null && !ids.Contains(0))
                            {
                                ids.Add(0);
                            }
                        }
                    }
                }
                return ids;
            }
            catch (Exception)
            {
                return ids;
            }
        }

        /// <summary>
        /// Adds up Num over all bookings. A null list or any other error gives 0.
        /// </summary>
        public static int GetTotaleProdottiPrenotazioni()
        {
            try
            {
                int num = 0;
                foreach (Prenotazione e in prenotazioni)
                {
                    num += e.Num;
                }
                return num;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Each booking adds PrezzoOffertaIvato times Num. It also adds, for each ingredient with
        /// Ingrediente equal to 0, that ingredient's price times the same Num. Selected ingredients
        /// take precedence, and base ingredients count only when none are selected. Example: price
        /// 5, Num 2 and one qualifying selected ingredient at 1 give 12.
        /// </summary>
        public static decimal GetTotalePrezzoPrenotazioni()
        {
            decimal? totaleP = 0;
            try
            {
                foreach (Prenotazione e in prenotazioni)
                {
                    totaleP += e.PrezzoOffertaIvato * e.Num;
                    if (e.IngredientiSelezionati != null && e.IngredientiSelezionati.Count > 0)
                    {
                        foreach (Articolo i in e.IngredientiSelezionati)
                        {
                            if (i.Ingrediente == 0)
                            {
                                totaleP += i.PrezzoOffertaIvato * e.Num;
                            }
                        }
                    }
                    else if (e.IngredientiBase != null && e.IngredientiBase.Count > 0)
                    {
                        foreach (Articolo i in e.IngredientiBase)
                        {
                            if (i.Ingrediente == 0)
                            {
                                totaleP += i.PrezzoOffertaIvato * e.Num;
                            }
                        }
                    }
                }
                // A null price makes the nullable sum null, so Value throws and the catch returns
                // 0.
                return totaleP.Value;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        // ACQUISTI

        public static List<Acquisto> acquisti = new List<Acquisto>();
        /// <summary>
        /// Sums the item count, price and shipping over the purchase list in one pass, then formats
        /// the part chosen by valueType: 0 is price without shipping, 1 is shipping, 2 is item
        /// count, and anything else is the total. Shipping counts only when SpedizioneMultipla is
        /// set; otherwise it stays 0. Example: one purchase with Num 2, price 10 and shipping 3
        /// gives 20, 6, 2 and 26.
        /// </summary>
        private static string GetAcquistiValues(int valueType, AcquistoConfigurazione configurazione)
        {
            int num = 0;
            decimal? prezzoSenzaSpedizione = 0;
            decimal? spedizioneTotale = 0;
            decimal? totaleConSpedizione = 0;
                foreach (Acquisto acq in acquisti)
                {
                    num += acq.Num;
                    // Nothing here is caught. configurazione is read inside the loop, so it has to
                    // be non-null whenever the list has entries. A null price or shipping makes
                    // the sums null, and GetValueOrDefault then formats them as 0.
                    prezzoSenzaSpedizione += acq.PrezzoOffertaIvato * acq.Num;
                    if (configurazione.SpedizioneMultipla)
                    {
                        spedizioneTotale += (acq.CostoSpedizione * acq.Num);
                    }
                }
                totaleConSpedizione = prezzoSenzaSpedizione + spedizioneTotale;

            if (valueType == 0)
            {
                return Funzioni.formattaPrezzo(prezzoSenzaSpedizione.GetValueOrDefault());
            }
            else if (valueType == 1)
            {
                return Funzioni.formattaPrezzo(spedizioneTotale.GetValueOrDefault());
            }
            else if (valueType == 2)
            {
                return num.ToString();
            }else{
                return Funzioni.formattaPrezzo(totaleConSpedizione.GetValueOrDefault());
            }
        }

        public static string GetCostoAcquisti(AcquistoConfigurazione configurazione)
        {
            return GetAcquistiValues(0, configurazione);
        }

        public static string GetCostoSpedizioneAcquisti(AcquistoConfigurazione configurazione)
        {
            return GetAcquistiValues(1, configurazione);
        }

        public static string GetTotaleProdottiAcquisti(AcquistoConfigurazione configurazione)
        {
            return GetAcquistiValues(2, configurazione);
        }

        public static string GetTotalePrezzoAcquisti(AcquistoConfigurazione configurazione)
        {
            return GetAcquistiValues(3, configurazione);
        }

        /// <summary>
        /// Lists the name of each booking whose Num exceeds a known Disponibilita, unless it may be
        /// booked without availability. Returns an empty string when no booking exceeds it or when
        /// an error occurs, so an empty result means the check found nothing.
        /// </summary>
        public static string CheckDisponibilitaPrenotazioneProdotti()
        {
            try
            {
                Boolean esito = true;
                string message = "Numero di prodotti richiesti maggiore della loro disponibilità:";
                foreach (Prenotazione e in prenotazioni)
                {
                    decimal reqNum = e.Num;
                    decimal? disponibility = e.Disponibilita;
                    if (reqNum > disponibility && disponibility != null && !e.PrenotabileSenzaDisponibilita)
                    {
                        esito = false;
                        message += "\n" + e.Nome;
                    }
                }
                if (esito)
                {
                    message = "";
                }
                return message;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
