/*
 * Wraps remote service calls for customer login, password recovery, sponsor lookup and
 * registration, and keeps the logged-in customer and the last error in static properties shared
 * across the app. Each successful login stores the returned customer in User and then registers
 * the device token for push notifications: Android when deviceBrand is "ANDROID", Apple otherwise.
 * The code builders read User.IdRef, so they need a login to have set User first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HtmlAgilityPack;
using QuaveVan.Resx;

namespace QuaveVan
{
    public class ClienteDAO
    {
        /// <summary>
        /// Set only by successful login calls and read by both GetCode overloads; stays unchanged
        /// when a login fails.
        /// </summary>
        public static Cliente User { get; set; }
        public static List<Recapito> Parenti { get; set; }
        public static DatiFatturazione DatiFatturazione { get; set; }
        /// <summary>
        /// Only the password Login writes error and errorID; on success it clears error but leaves
        /// errorID as it was, which Registrazione then reads.
        /// </summary>
        public static string error { get; set; }
        public static int errorID { get; set; }

        public static string Token { get; set; }

        public static async Task<Cliente> Login(string username, string password, string deviceTocken, string deviceBrand)
        {
            // Credentials are stored before the call, so they remain in Variabili even when the
            // login fails.
            Variabili.Username = username;
            Variabili.Password = password;

            var esito = await DorberioService.Login(username, password);

            // A null response means no usable reply, so it gets the server message rather than the
            // technical one.
            if (esito == null)
            {
                error = AppResources.ErrorServerMessage;
                errorID = 1;
            }
            else
            {
                // Success requires both Result true and Code 0; any other combination takes the
                // else branch.
                if (esito != null && esito.Result && esito.Code == 0)
                {
                    error = string.Empty;
                    User = esito.Utente;
                    // Equals is case-sensitive, so "android" or any other value goes to Apple
                    // registration.
                    if (deviceBrand.Equals("ANDROID"))
                    {
                        DorberioService.RegisterUserToPushServiceAndroid(deviceTocken, User.IdRef);
                    }
                    else
                    {
                        DorberioService.RegisterUserToPushServiceApple(deviceTocken, User.IdRef);
                    }
                }
                else
                {
                    error = string.IsNullOrWhiteSpace(esito.Error) ? AppResources.ErrorTecnicalMessage : esito.Error;
                    errorID = 1;
                }
            }
            // On failure this returns whatever User already held, which is null if no earlier
            // login succeeded.
            return User;
        }

        /// <summary>
        /// This overload differs from the first only in parameter types and order; it sets neither
        /// error nor errorID and returns the raw response, which may be null.
        /// </summary>
        public static async Task<ResponseLogin> Login(string username, Cliente cliente, string deviceBrand, string deviceTocken)
        {
            var esito = await DorberioService.LoginFacebook(username, cliente, deviceBrand, deviceTocken);

            if (esito != null && esito.Result)
            {
                User = esito.Utente;
                // User.Password and Variabili.Password are both replaced with CleanPassword from
                // the response.
                User.Password = esito.Utente.CleanPassword;
                Variabili.Password = esito.Utente.CleanPassword;

                if (deviceBrand.Equals("ANDROID"))
                {
                    DorberioService.RegisterUserToPushServiceAndroid(deviceTocken, esito.Utente.IdRef);
                }
                else
                {
                    DorberioService.RegisterUserToPushServiceApple(deviceTocken, esito.Utente.IdRef);
                }

            }

            return esito;
        }

        public static async Task<ResponseLogin> LoginApple(string username, Cliente cliente, string deviceBrand, string deviceTocken)
        {
            // Any exception, including one from the service call or from a null deviceBrand, is
            // swallowed and reported as a null result.
            try
            {
                var esito = await DorberioService.LoginApple(username, cliente, deviceBrand, deviceTocken);

                if (esito != null && esito.Result)
                {
                    User = esito.Utente;
                    User.Password = esito.Utente.CleanPassword;
                    Variabili.Password = esito.Utente.CleanPassword;

                    if (deviceBrand.Equals("ANDROID"))
                    {
                        DorberioService.RegisterUserToPushServiceAndroid(deviceTocken, esito.Utente.IdRef);
                    }
                    else
                    {
                        DorberioService.RegisterUserToPushServiceApple(deviceTocken, esito.Utente.IdRef);
                    }

                }

                return esito;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<ResponseRecPwd> RecuperaPassword(string email)
        {
            var esito = await DorberioService.RecuperoPwd(email);
            // Callers never get null here; a missing reply becomes a default ResponseRecPwd.
            if (esito != null)
            {
                return esito;
            }
            return new ResponseRecPwd();
        }

        public static async Task<ResponseRecPwd> InvioPassword(string password, string email, string token)
        {
            var esito = await DorberioService.InvioPwd(password, email, token);
            if (esito != null)
            {
                return esito;
            }
            return new ResponseRecPwd();
        }

        public static async Task<ResponseRecPwd> InviaToken(string email, string token)
        {
            var esito = await DorberioService.InvioToken(email, token);
            if (esito != null)
            {
                return esito;
            }
            return new ResponseRecPwd();
        }

        public static async Task<Cliente> PrendiIncaricatoByCodice(string codice)
        {
            // Matches customers whose CodiceSponsor equals codice; only the first match is used.
            var filtri = new List<Filter>() { 
                Filter.InAnd("CodiceSponsor", "=", codice, false)};

            var result = await DorberioService.Execute(Costanti.GET_BY_FILTER_TASK, Costanti.CLIENTE, typeof(Cliente), filtri, "", null) as List<BaseModel<Cliente>>;
            if (result != null && result.Count > 0)
            {
                // The id lives on the wrapper, so it is copied into Data before Data is returned
                // on its own.
                result[0].Data.IdRef = result[0].IdRef;
                return result[0].Data;
            }
            return null;
        }

        public static async Task Registrazione(Cliente user, string deviceBrand, string deviceToken)
        {
            var esito = await DorberioService.RegisterUtente(user, deviceBrand, deviceToken);

            if (esito != null)
            {
                // Push registration is skipped when errorID is above zero, which an earlier failed
                // password login leaves at 1.
                if (errorID <= 0)
                {
                    if (deviceBrand.Equals("ANDROID"))
                    {
                        DorberioService.RegisterUserToPushServiceAndroid(deviceToken, esito.IdRef);
                    }
                    else
                    {
                        DorberioService.RegisterUserToPushServiceApple(deviceToken, esito.IdRef);
                    }
                }
            }
        }

        public static string GetCodiceVenditaWeb(VenditaWeb vendita)
        {
            return GetCode(vendita.IdRef);
        }

        public static string GetCodicePrenotazioneWeb(PrenotazioneWeb prenotazione)
        {
            // A stored booking code takes precedence over a generated one.
            if (!string.IsNullOrWhiteSpace(prenotazione.CodicePrenotazione))
            {
                return prenotazione.CodicePrenotazione;
            }

            return GetCode(prenotazione.IdRef, 1);
        }

        public static string GetCodicePromozione(Promozione promozione)
        {

            return GetCode(promozione.id, 2);
        }

        /// <summary>
        /// Left-pads id and User.IdRef to six digits each and joins them; id 42 with IdRef 7 gives
        /// "000042000007". A value longer than six digits is not cut, because the padding loop runs
        /// zero times. A null User throws inside the try, so the result is "".
        /// </summary>
        private static string GetCode(int id)
        {
            try
            {
                string codice = "";
                for (int i = 0; i < 6 - id.ToString().Length; i++)
                {
                    codice += "0";
                }
                codice += id.ToString();

                for (int i = 0; i < 6 - User.IdRef.ToString().Length; i++)
                {
                    codice += "0";
                }
                codice += User.IdRef.ToString();

                return codice;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same as the other overload but prefixed with tipo: 1 for bookings, 2 for promotions. For
        /// example, tipo 1, id 42 and IdRef 7 give "1000042000007".
        /// </summary>
        private static string GetCode(int id, int tipo)
        {
            try
            {
                string codice = tipo.ToString();
                for (int i = 0; i < 6 - id.ToString().Length; i++)
                {
                    codice += "0";
                }
                codice += id.ToString();

                for (int i = 0; i < 6 - User.IdRef.ToString().Length; i++)
                {
                    codice += "0";
                }
                codice += User.IdRef.ToString();

                return codice;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
