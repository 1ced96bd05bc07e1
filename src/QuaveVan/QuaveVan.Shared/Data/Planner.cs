/*
 * Defines scheduling records: Planner entries, Turno time slots with display helpers, and
 * TurniPlanner, which holds a list of DataPlanner dates and a list of available Turno slots.
 * Turno's formatting methods convert stored times to local time and format them with the current
 * culture, returning an empty string if formatting throws. GetLabelPartecipanti builds the
 * enrolment label from CurrentUsers, MinUsers and MaxUsers, and reads the VisualizzaIscritti
 * setting from the shared ConfigCliente instance.
 */
using QuaveVan.Resx;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace QuaveVan
{
    public class Planner
    {
        public int id { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public DateTime Data { get; set; }
        public int Durata { get; set; }
        public int IdPlannerStato { get; set; }
        public int IdCliente { get; set; }
        public int IdLocation { get; set; }
        public int IdPersonale { get; set; }
        public int PromemoriaInviato { get; set; }
        public int IdPrenotazioneWeb { get; set; }
        public int IdDocumento { get; set; }
        public DateTime DataArrivo { get; set; }
        public DateTime DataIngresso { get; set; }
        public DateTime DataUscita { get; set; }
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        public int IdComune { get; set; }
        public  decimal Latitudine { get; set; }
        public decimal Longitudine { get; set; }
        public DateTime DataCreazione { get; set; }
        public DateTime DataUltimaModifica { get; set; }
        public string DBCode { get; set; }
        public int RowCode { get; set; }
    }

    public class Turno
    {
        public int id { get; set; }
        public string Descrizione { get; set; }
        public string Dettaglio { get; set; }
        public string Note { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime DataFine { get; set; }
        public DateTime DataAvvioTurno { get; set; }
        public DateTime DataChiusuraTurno { get; set; }
        public int IdLocation { get; set; }
        public int IdPersonale { get; set; }
        public DateTime DataCreazione { get; set; }
        public DateTime DataUltimaModifica { get; set; }
        public string DBCode { get; set; }
        public int RowCode { get; set; }
        public bool Prenotata { get; set; }
        public List<int> ListaLocations { get; set; }

        public int CountCampi { get; set; }
        public int MinUsers { get; set; }
        public int MaxUsers { get; set; }
        public int CurrentUsers { get; set; }

        public string GetOrarioDataInizio()
        {
            // ToLocalTime leaves a Local value unchanged and treats an Unspecified value as UTC,
            // so the hour shown depends on the DateTime Kind the value arrived with.
            return GetOrarioData(DataInizio.ToLocalTime());
        }

        public string GetOrarioDataFine()
        {
            return GetOrarioData(DataFine.ToLocalTime());
        }

        public string GetOrarioData(DateTime data)
        {
            // Format "t" is the current culture's short time pattern, so the output differs
            // between cultures, for example 24-hour versus AM/PM.
            return GetData(data, "t");
        }

        public string GetDataInizio()
        {
            // Format "d" gives the short date pattern of the current culture.
            return GetData(DataInizio.ToLocalTime(), "d");
        }

        public string GetData(DateTime data, string format)
        {
            // Any formatting exception, such as one from an invalid custom format string, yields
            // an empty string instead of propagating to the caller.
            try
            {
                return data.ToString(format);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public string GetLabelPartecipanti()
        {
            // Starts from the raw count, for example CurrentUsers 3 gives "3 iscritti".
            string label = string.Format("{0} iscritti", CurrentUsers);

            // When the client config hides participant counts, the label shows only whether
            // MinUsers has been reached. For example, MinUsers 5 with CurrentUsers 3 gives "In
            // attesa di attivazione", and MinUsers 0 with CurrentUsers 0 gives "Corso attivo".
            if (ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().VisualizzaIscritti == false)
            {
                if (MinUsers <= CurrentUsers)
                {
                    label = "Corso attivo";
                }
                else
                {
                    label = "In attesa di attivazione";
                }
            }

            // Appends each bound only when it is positive. With the label "3 iscritti", MinUsers 5
            // and MaxUsers 10 give "3 iscritti [min 5 - MAX 10]". MinUsers 2 with MaxUsers 0 gives
            // "3 iscritti [min 2]", and both bounds at 0 or less leave the label unchanged.
            if(MinUsers <= 0 && MaxUsers <= 0)
            {
                return label;
            }
            if (MinUsers > 0 && MaxUsers <= 0)
            {
                return string.Format("{0} [min {1}]", label, MinUsers);
            }
            if (MinUsers <= 0 && MaxUsers > 0)
            {
                return string.Format("{0} [MAX {1}]", label, MaxUsers);
            }
                return string.Format("{0} [min {1} - MAX {2}]", label, MinUsers, MaxUsers);
        }
    }

    public class TurniPlanner
    {
        public List<DataPlanner> plannersday { get; set; }
        public List<Turno> turniDisponibili { get; set; }
    }

    public class DataPlanner
    {
        public DateTime DataBusy { get; set; }
    }
}
