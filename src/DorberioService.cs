/*
 * Sends the client's requests to a remote HTTP backend and turns the JSON replies into model
 * objects, using HttpClient for transport and Newtonsoft.Json for parsing. Most public methods
 * only pack their arguments into form fields and hand them to ExecutePostAsync. That helper posts
 * the fields (or issues a GET when there are none), adds a CodiceEsercente header from the
 * configuration singleton and deserializes the reply. Failures come back as null, false, zero or
 * an empty object rather than as exceptions. A second path, Execute with JsonConfigurazione,
 * builds a JSON query for a named model and task and picks the response type by comparing the
 * model Type. Login, registration and profile updates write the static state in ClienteDAO and
 * Variabili, and many other calls read ClienteDAO.User.IdRef, so they expect a user to be logged
 * in first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Net;

namespace QuaveVan
{
    /// <summary>
    /// Every member is static and the class keeps no state of its own apart from the timeout.
    /// Anything that lasts between calls is written to ClienteDAO, to Variabili or to the
    /// configuration data returned by ConfigurazioneBase.
    /// </summary>
    public class DorberioService
    {

        /// <summary>
        /// Applied to each HttpClient created in this class, including the hand-built requests
        /// outside the helpers, so every request gives up after 30 seconds. The resulting
        /// cancellation exception is caught by the surrounding try block and mapped to that
        /// method's failure value.
        /// </summary>
        private static TimeSpan TIMEOUT = TimeSpan.FromSeconds(30) ;

        /// <summary>
        /// Shared request helper for almost every typed endpoint. It returns the deserialized T on
        /// a successful, non-blank reply. It returns null on a non-success status, a blank body,
        /// JSON that does not fit T, a timeout or any other exception, so callers cannot tell these
        /// cases apart and must treat null as "no data".
        /// </summary>
        private static async Task<T> ExecutePostAsync<T>(string url, IEnumerable<KeyValuePair<string, string>> parameter = null) where T : class
        {
            try
            {
                // A new client is created and disposed on each call, so no headers or settings
                // carry over from one request to the next; that is why the header below is added
                // again every time.
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    // The merchant code is read from the configuration singleton at the moment of
                    // the call, so a change in ConfigClienteData affects the next request. A null,
                    // empty or whitespace code sends no header at all.
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    HttpResponseMessage response;
                    // The field list decides the HTTP verb. A non-null list, even an empty one,
                    // goes out as a form-urlencoded POST body. Null turns the call into a plain
                    // GET on the same URL, which is how methods such as GetNazioni and GetBanner
                    // reach their endpoints.
                    if (parameter != null)
                    {
                        FormUrlEncodedContent content = new FormUrlEncodedContent(parameter);
                        response = await client.PostAsync(url, content);
                    }
                    else
                    {
                        // The GET path sends no body, so any filtering for these endpoints must
                        // already be part of the URL.
                        response = await client.GetAsync(url);
                    }

                    // IsSuccessStatusCode already includes 200, so in practice any status outside
                    // the 2xx range makes the helper return null without reading the body.
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return null;
                    }

                    // The whole body is read into memory as one string before any parsing.
                    string responseString = await response.Content.ReadAsStringAsync();

                    // An empty or whitespace-only body is reported as null rather than passed to
                    // the parser, where it would not yield a T.
                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return null;                        
                    }

                    // Every occurrence of the literal zero-timestamp text is deleted before
                    // parsing, so a JSON value "0000-00-00 00:00:00" arrives as an empty string
                    // "". The remaining text is then trimmed of surrounding whitespace.
                    responseString = responseString.Replace("0000-00-00 00:00:00", null).Trim();

                    // Ignoring null values leaves a target property at its initial value when the
                    // JSON holds null. Ignoring missing members lets the reply carry properties
                    // that T does not declare without failing.
                    var serializerSettings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };



                    // For a List target the reply must be a JSON array, and for a class target a
                    // JSON object. A mismatch throws inside the try and ends in the null returned
                    // by the catch below.
                    return JsonConvert.DeserializeObject<T>(responseString, serializerSettings);
                }
            }
            catch (Exception e)
            {
                // Network errors, timeouts, cancellation and parse errors all land here alike; the
                // exception is discarded.
                return null;
            }

        }

        /// <summary>
        /// Same request flow as ExecutePostAsync, but the body must be a JSON boolean such as true
        /// or false. Every failure path, including a body that is not a boolean, yields false, so
        /// false means either a negative answer or a failed call.
        /// </summary>
        private static async Task<bool> ExecutePostAsyncBool(string url, IEnumerable<KeyValuePair<string, string>> parameter = null)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    HttpResponseMessage response;
                    if (parameter != null)
                    {
                        FormUrlEncodedContent content = new FormUrlEncodedContent(parameter);
                        response = await client.PostAsync(url, content);
                    }
                    else
                    {
                        response = await client.GetAsync(url);
                    }

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return false;
                    }

                    responseString = responseString.Replace("0000-00-00 00:00:00", null).Trim();

                    var serializerSettings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    };

                    // The same zero-timestamp removal and settings as the generic helper are
                    // applied before reading the single boolean.
                    return JsonConvert.DeserializeObject<bool>(responseString, serializerSettings);
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Fire-and-forget variant. Being async void, it returns to its caller at the first await,
        /// so callers such as RegisterToPushService and ResetBadgeCount carry on before the request
        /// ends and never learn its outcome. Unlike the other helpers it does not check the status
        /// code.
        /// </summary>
        private static async void ExecutePostAsyncVoid(String url, IEnumerable<KeyValuePair<string, string>> parameter = null)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    HttpResponseMessage response;
                    if (parameter != null)
                    {
                        FormUrlEncodedContent content = new FormUrlEncodedContent(parameter);
                        response = await client.PostAsync(url, content);
                    }
                    else
                    {
                        response = await client.GetAsync(url);
                    }

                    // The body is read and checked only to decide between two returns that behave
                    // the same way; its content never leaves the method.
                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return;
                    }
                }
                    return;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Generic model and task query. It first builds the JSON payload with JsonConfigurazione,
        /// posts it with fixed protocol fields to the configured BaseUrl, then chooses how to read
        /// the reply from modelType and task. Most listed types return BaseResponse&lt;T&gt;.List
        /// as object. Aggiornamenti returns a boxed false without parsing, and Cliente with
        /// GET_BY_FILTER_TASK returns Data. The LOGIN and UPDATES branches only update ClienteDAO
        /// and fall through to the final null, as does any unlisted type.
        /// </summary>
        public static async Task<object> Execute(String task, String model, Type modelType, List<Filter> filters = null, string json = "", List<OrderFilter> orders = null, int page = -1, string[] customParams = null)
        {
            // This call runs outside the try, so an exception from payload building reaches the
            // caller instead of becoming null. One example is a null filters list with
            // GET_BY_FILTER_TASK.
            string jsonConfigurazione = await JsonConfigurazione(task, modelType, filters, json, orders, page, customParams);
            try
            {
                // The task sent to the server is the model string followed by the task string. The
                // JSON payload travels in a form field whose key is the model string itself, so
                // model must be a key the server recognises.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string, string>(Costanti.DIGEST,Costanti.DIGESTDATA),
                    new KeyValuePair<string, string>(Costanti.OPTION,Costanti.GetSync()),
                    new KeyValuePair<string, string>(Costanti.TASK,model+task),
                    new KeyValuePair<string, string>(Costanti.FORMAT,Costanti.FORMATDATA),
                    new KeyValuePair<string, string>(model,jsonConfigurazione)
                    });
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    // Unlike the endpoints formatted from BASE_URL, this request goes to BaseUrl
                    // read from the live configuration, with all routing information carried in
                    // the form body.
                    string baseUrl = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl;
                    HttpResponseMessage response = await client.PostAsync(baseUrl, content);
                    // Any status outside 2xx returns null before the body is read, exactly as in
                    // ExecutePostAsync.
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return null;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return null;
                    }

                    try
                    {
                        // The zero-timestamp text is removed as in ExecutePostAsync, but here the
                        // body is not trimmed and the parses below use Newtonsoft's default
                        // settings.
                        responseString = responseString.Replace("0000-00-00 00:00:00", null);

                        // The checks run top to bottom and the first matching Type wins. A new
                        // model needs its own branch here, or its data comes back as the final
                        // null.
                        if (modelType == typeof(NetworkClienteAcquistoCausale))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<NetworkClienteAcquistoCausale>>(responseString).List;
                        }
                        if (modelType == typeof(ArticoloCategoria))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<ArticoloCategoria>>(responseString).List;
                        }
                        if (modelType == typeof(Articolo))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<Articolo>>(responseString).List;
                        }
                        // No parsing takes place for this type. The caller receives false boxed as
                        // object whenever the request itself succeeded with a non-blank body.
                        if (modelType == typeof(Aggiornamenti))
                        {
                            return false;
                        }
                        if (modelType == typeof(Esercente))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<Esercente>>(responseString).List;
                        }
                        if (modelType == typeof(ContenutoWebCategoria))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<ContenutoWebCategoria>>(responseString).List;
                        }
                        if (modelType == typeof(ContenutoWeb))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<ContenutoWeb>>(responseString).List;
                        }
                        if (modelType == typeof(PrenotazioneWebTipo))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<PrenotazioneWebTipo>>(responseString).List;

                        }
                        // VenditaWeb is read as a list only for a filtered query. With
                        // UPDATES_TASK it skips this branch and is handled by the else-if chain
                        // further down.
                        if (modelType == typeof(VenditaWeb) && task.Equals(Costanti.GET_BY_FILTER_TASK))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<VenditaWeb>>(responseString).List;
                        }
                        if (modelType == typeof(VenditaWebArticoloStato))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<VenditaWebArticoloStato>>(responseString).List;
                        }
                        if (modelType == typeof(VenditaWebStato))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<VenditaWebStato>>(responseString).List;
                        }
                        if (modelType == typeof(PagamentoWebStato))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<PagamentoWebStato>>(responseString).List;
                        }
                        if (modelType == typeof(PagamentoModalita))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<PagamentoModalita>>(responseString).List;
                        }
                        if (modelType == typeof(NetworkClienteAcquisto))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<NetworkClienteAcquisto>>(responseString).List;
                        }
                        // A new if/else-if chain starts here, separate from the independent ifs
                        // above. Among its branches, only the filtered Cliente and filtered
                        // VenditaWebArticolo queries return the parsed data.
                        if (modelType == typeof(Cliente) && task.Equals(Costanti.LOGIN))
                        {
                            BaseResponse<Cliente> resp = JsonConvert.DeserializeObject<BaseResponse<Cliente>>(responseString);
                            // Any response code other than 10 is treated as a successful login;
                            // the value 10 clears the current user instead.
                            if(resp.Code != 10)
                            {
                                // Takes the first element of Data. If Data is empty, the indexing
                                // throws and the inner catch returns null, leaving ClienteDAO.User
                                // with whatever it held before.
                                ClienteDAO.User = resp.Data[0].Data;
                                // The user is stored first and its seller flag is filled in only
                                // after IsSeller returns. Until then ClienteDAO.User is visible
                                // with IsEsercente not yet set, and a failed check leaves the flag
                                // false.
                                ClienteDAO.User.IsEsercente = await IsSeller(ClienteDAO.User.IdRef);
                            }
                            else
                                ClienteDAO.User = null;


                        }
                        else if (modelType == typeof(Cliente) && task.Equals(Costanti.GET_BY_FILTER_TASK))
                        {
                            // Filtered Cliente queries return the Data array rather than List,
                            // unlike the other model types.
                            return JsonConvert.DeserializeObject<BaseResponse<Cliente>>(responseString).Data;
                        }
                        else if (modelType == typeof(Cliente) && task.Equals(Costanti.UPDATES_TASK))
                        {
                            var result = JsonConvert.DeserializeObject<BaseResponse<Cliente>>(responseString).Data;
                            // Only the first result is inspected. A non-zero ErrorType stores the
                            // server's message with errorID 6; otherwise errorID becomes 0 with a
                            // fixed success text. The method still returns null, so callers read
                            // the outcome from ClienteDAO.
                            if (result[0].ErrorType != 0)
                            {
                                ClienteDAO.error = result[0].UserMessage;
                                ClienteDAO.errorID = 6;
                            }
                            else
                            {
                                ClienteDAO.error = "Registrazione Riuscita";
                                ClienteDAO.errorID = 0;
                            }
                        }
                        else if (modelType == typeof(VenditaWeb) && task.Equals(Costanti.UPDATES_TASK))
                        {
                            // The parsed value is not returned; the call ends at the final null. A
                            // parse failure instead takes the inner catch, which also returns
                            // null.
                            var result = JsonConvert.DeserializeObject<BaseResponse<VenditaWeb>>(responseString).Data;

                        }
                        else if (modelType == typeof(VenditaWebArticolo) && task.Equals(Costanti.GET_BY_FILTER_TASK))
                        {
                            return JsonConvert.DeserializeObject<BaseResponse<VenditaWebArticolo>>(responseString).List;
                        }
                        else if (modelType == typeof(VenditaWebArticolo) && task.Equals(Costanti.UPDATES_TASK))
                        {
                            var result = JsonConvert.DeserializeObject<BaseResponse<VenditaWebArticolo>>(responseString).Data;
                        }
                    }
                    catch (Exception)
                    {
                        // This catch covers JSON that does not fit the chosen BaseResponse type
                        // and indexing into an empty Data array.
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                return null;
            }
            // Reached by the LOGIN and UPDATES branches and by any modelType not matched above.
            return null;
        }

        /// <summary>
        /// Builds the string placed in the model field of Execute's request. GET_ALL_TASK yields a
        /// fixed object wrapping PATHDATA. GET_BY_FILTER_TASK yields a serialized JsonConf with
        /// filters, order, page and page size, and LOGIN yields the stored credentials. The update,
        /// count and get-updates tasks pass the caller's json through unchanged; any other task
        /// gives an empty string.
        /// </summary>
        public static async Task<string> JsonConfigurazione(string task, Type modelType, List<Filter> filters = null, string json = "", List<OrderFilter> orders = null, int page = -1, string[] customParams = null)
        {
            // String.Equals is ordinal and case-sensitive, so task must match a constant exactly;
            // a null task throws here.
            if (task.Equals(Costanti.GET_ALL_TASK))
            {
                return "{" + Costanti.PATHDATA + "}";
            }
            else if (task.Equals(Costanti.GET_BY_FILTER_TASK))
            {
                // For categories, ids from the exclusion endpoint are appended to the caller's own
                // filters list, so the list passed in grows on every call. An empty id list adds
                // nothing.
                if(modelType == typeof(ArticoloCategoria))
                {
                    List<int> idsEsclusi = await GetIdsCategorieSchedaProdottiDaEscludere();
                    if(idsEsclusi.Count > 0)
                    {
                        // The extra condition is built by ListFilter.InAnd over field IdRef with
                        // operator "IN" and the fetched ids.
                        filters.Add(ListFilter.InAnd("IdRef", "IN", idsEsclusi, true));
                    }
                }
                // Same pattern for merchants, using the ids from GetIdsEsercentiNonAbbonati.
                if(modelType == typeof(Esercente))
                {
                    List<int> idsEsercentiNonAbbonati = await GetIdsEsercentiNonAbbonati();
                    if (idsEsercentiNonAbbonati.Count > 0)
                    {
                        filters.Add(ListFilter.InAnd("IdRef", "IN", idsEsercentiNonAbbonati, true));
                    }
                }
                // Copies filters into a new list in their original order. Of any entries that
                // Contains considers equal under Filter's own equality, only the first is kept, so
                // the query carries no duplicate conditions. filters must not be null for this
                // task, or the foreach throws.
                List<Filter> fil = new List<Filter>();
                foreach (Filter f in filters)
                {
                    // Contains makes the pass quadratic in the number of filters, which stays
                    // small for the query sizes built here.
                    if (!fil.Contains(f))
                    {
                        //se l'utente non sta usando il prodotto network non può chiedere dati specifici di network
                        if (!ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().SyncNetwork && f.FieldName != null && f.FieldName.Equals("VisibileEsercente"))
                        {
                             // When network sync is off, any filter on the VisibileEsercente field
                             // is dropped before serialization, as the Italian comment above
                             // states.
                             continue;
                        }
                        fil.Add(f);
                    }
                }

                // Article queries always get PARAM_APP as their last custom parameter, whether or
                // not the caller supplied any.
                if (modelType == typeof(Articolo))
                {
                    if (customParams == null)
                    {
                        customParams = new string[] { Costanti.PARAM_APP };
                    }
                    else
                    {
                        // Array.Resize allocates a new array and rebinds only the local parameter,
                        // so the caller's array is left as it was. For example, ["x"] becomes a
                        // local ["x", PARAM_APP].
                        Array.Resize(ref customParams, customParams.Length + 1);

                        customParams[customParams.Length - 1] = Costanti.PARAM_APP;
                    }
                }

                // page stays -1 when the caller gives none, count is always PAGE_SIZE, and a null
                // orders list is serialized as it is.
                return JsonConvert.SerializeObject(new JsonConf { BinaryPath = true, filter = fil, Params = customParams, orderFilter = orders, page = page, count = Costanti.PAGE_SIZE });
            }
            else if (task.Equals(Costanti.LOGIN))
            {
                // Credentials come from Variabili, not from the method's arguments.
                // Variabili.Username and Variabili.Password must therefore be set before Execute
                // is called with LOGIN.
                return new JObject { { "Username", Variabili.Username }, { "Password", Variabili.Password } }.ToString();
            }
            else if (task.Equals(Costanti.UPDATES_TASK) || task.Equals(Costanti.COUNT_TASK) || task.Equals(Costanti.GET_UPDATES_TASK))
            {
                // These tasks expect the caller to have built the JSON already; the default json
                // of "" is sent unchanged if none is given.
                return json;
            }
            // Any task not listed above yields an empty string, so Execute then sends an empty
            // model field.
            return "";
        }

        /// <summary>
        /// Serializes the whole cart list to JSON and sends it as the Carrello field together with
        /// the user id. The reply is an OdineVenditaWeb, or null when the request or parsing fails.
        /// </summary>
        public static async Task<OdineVenditaWeb> InitVenditaWeb(int idCliente, List<Acquisto> lAcquisti)
        {
            string jsonAcquisti = JsonConvert.SerializeObject(lAcquisti);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",idCliente.ToString()),
                    new KeyValuePair<string, string>("Carrello",jsonAcquisti)};
            // BASE_URL is a format string whose placeholder takes the task constant. Every
            // ExecutePostAsync caller in this class builds its URL this way, except the calls that
            // use BASE_URL_REC_PWD or BASE_URL_SP.
            return await ExecutePostAsync<OdineVenditaWeb>(string.Format(Costanti.BASE_URL, Costanti.INIT_VENDITA_WEB_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Same request shape as InitVenditaWeb, but for bookings: the list goes out as Carrello
        /// under the booking init task, and the reply is parsed as OdinePrenotazioneWeb.
        /// </summary>
        public static async Task<OdinePrenotazioneWeb> InitPrenotaWeb(int idCliente, List<Prenotazione> lPrenotazioni)
        {
            string jsonPrenotazioni = JsonConvert.SerializeObject(lPrenotazioni);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",idCliente.ToString()),
                    new KeyValuePair<string, string>("Carrello",jsonPrenotazioni)};
            return await ExecutePostAsync<OdinePrenotazioneWeb>(string.Format(Costanti.BASE_URL, Costanti.INIT_PRENOTAZIONE_WEB_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Sends only the customer id given by the caller, so it does not depend on ClienteDAO.User
        /// being set.
        /// </summary>
        public static async Task<SaldoCliente> GetSaldoCliente(int idCliente)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",idCliente.ToString())};
            return await ExecutePostAsync<SaldoCliente>(string.Format(Costanti.BASE_URL, Costanti.GET_SALDO_CLIENTE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Reads ClienteDAO.User.IdRef while building the fields, outside any try. Calling it with
        /// no logged-in user therefore throws a NullReferenceException to the caller instead of
        /// returning null. Page is passed through and Count is fixed at PAGE_SIZE.
        /// </summary>
        public static async Task<List<OperazioneAcquisto>> GetTransazioniMonetaComplementare(int page)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString()),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString())};
            return await ExecutePostAsync<List<OperazioneAcquisto>>(string.Format(Costanti.BASE_URL, Costanti.GET_TRANSAZIONI_MONETA_COMPLEMENTARE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Same fields and paging as GetTransazioniMonetaComplementare but a different task; the
        /// same logged-in precondition applies.
        /// </summary>
        public static async Task<List<OperazioneAcquisto>> GetMovimentiMonetaComplementare(int page)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString()),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString())};
            return await ExecutePostAsync<List<OperazioneAcquisto>>(string.Format(Costanti.BASE_URL, Costanti.GET_MOVIMENTI_MONETA_COMPLEMENTARE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// The code is sent in the Username field, and the reply, like Login's, is a ResponseLogin
        /// or null.
        /// </summary>
        public static async Task<ResponseLogin> GetUtenteFromCodice(string code)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Username",code)};
            return await ExecutePostAsync<ResponseLogin>(string.Format(Costanti.BASE_URL, Costanti.GET_UTENTE_FROM_CODICE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Login, LoginFacebook and LoginApple share one endpoint and are told apart by the Type
        /// field, which holds the integer value of the AccessType member. This method sends only
        /// username and password and stores nothing itself; RegisterUtente copies its result into
        /// the shared state.
        /// </summary>
        public static async Task<ResponseLogin> Login(string username, string password)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Type",((int)AccessType.Normal).ToString()),
                    new KeyValuePair<string, string>("Username",username),
                    new KeyValuePair<string, string>("Password",password)};
            return await ExecutePostAsync<ResponseLogin>(string.Format(Costanti.BASE_URL, Costanti.LOGIN_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Sends the serialized Cliente and the device brand and token along with the username, so
        /// the server receives profile and push data in a single request.
        /// </summary>
        public static async Task<ResponseLogin> LoginFacebook(string username, Cliente cliente, string deviceBrand, string deviceTocken)
        {
            string jsonUtente = JsonConvert.SerializeObject(cliente);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Type",((int)AccessType.FaceBook).ToString()),
                    new KeyValuePair<string, string>("Username",username),
                    new KeyValuePair<string, string>("Utente",jsonUtente),
                    new KeyValuePair<string, string>("devicebrand",deviceBrand),
                    new KeyValuePair<string, string>("devicetoken",deviceTocken)};
            return await ExecutePostAsync<ResponseLogin>(string.Format(Costanti.BASE_URL, Costanti.LOGIN_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Identical to LoginFacebook except for the Type value.
        /// </summary>
        public static async Task<ResponseLogin> LoginApple(string username, Cliente cliente, string deviceBrand, string deviceTocken)
        {
            string jsonUtente = JsonConvert.SerializeObject(cliente);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Type",((int)AccessType.Apple).ToString()),
                    new KeyValuePair<string, string>("Username",username),
                    new KeyValuePair<string, string>("Utente",jsonUtente),
                    new KeyValuePair<string, string>("devicebrand",deviceBrand),
                    new KeyValuePair<string, string>("devicetoken",deviceTocken)};
            return await ExecutePostAsync<ResponseLogin>(string.Format(Costanti.BASE_URL, Costanti.LOGIN_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// The three password recovery calls use BASE_URL_REC_PWD instead of BASE_URL, and all
        /// three parse the reply as ResponseRecPwd; this one sends only the email.
        /// </summary>
        public static async Task<ResponseRecPwd> RecuperoPwd(string email)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("email",email)};
            return await ExecutePostAsync<ResponseRecPwd>
                (string.Format(Costanti.BASE_URL_REC_PWD, Costanti.RECUPERO_PASSWORD_REQUEST), keyValue);
        }
        /// <summary>
        /// Sends the new password together with the email and token, under the completion task.
        /// </summary>
        public static async Task<ResponseRecPwd> InvioPwd(string password, string email, string token)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("password",password),
                    new KeyValuePair<string, string>("email",email),
                    new KeyValuePair<string, string>("token",token)};
            return await ExecutePostAsync<ResponseRecPwd>
                (string.Format(Costanti.BASE_URL_REC_PWD, Costanti.RECUPERO_PASSWORD_COMPLETE), keyValue);
        }


        /// <summary>
        /// Sends email and token only, under the confirmation task.
        /// </summary>
        public static async Task<ResponseRecPwd> InvioToken(string email, string token)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("email",email),
                    new KeyValuePair<string, string>("token",token)};
            return await ExecutePostAsync<ResponseRecPwd>
                (string.Format(Costanti.BASE_URL_REC_PWD, Costanti.RECUPERO_PASSWORD_CONFIRM), keyValue);
        }



        /// <summary>
        /// Registers and then logs in. The first request posts the serialized Cliente with device
        /// data. If the server reports success, Login is called with the username the server
        /// returned and the password from the input. Success stores the user in ClienteDAO.User,
        /// sets Variabili.Login, Username and Password, and sets errorID to 0. Every failure sets
        /// errorID to 10 and returns a new empty Cliente rather than null, so callers must check
        /// ClienteDAO.errorID.
        /// </summary>
        public static async Task<Cliente> RegisterUtente(Cliente cliente, string deviceBrand, string deviceToken)
        {
            try
            {
                string jsonUtente = JsonConvert.SerializeObject(cliente);
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("Utente",jsonUtente),
                    new KeyValuePair<string, string>("devicebrand",deviceBrand),
                    new KeyValuePair<string, string>("devicetoken",deviceToken)
                    });
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.REGISTER_UTENTE_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    // The URL carries OPTION, TASK and FORMAT as query parameters built from
                    // BaseUrl, while the user data travels in the form body.
                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    // A literal null body deserializes to null and is handled by the check just
                    // below.
                    MobileUserResult mobileUser = JsonConvert.DeserializeObject<MobileUserResult>(responseString);

                    if (mobileUser == null)
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    // A parsed reply whose result is false means the server rejected the data.
                    if (!mobileUser.result)
                    {
                        ClienteDAO.errorID = 10;

                        // The server's error text is used when it is non-empty; otherwise a fixed
                        // Italian message is used.
                        ClienteDAO.error = (mobileUser.error != null && !String.IsNullOrEmpty(mobileUser.error)) ? mobileUser.error : "Errore nelle registrazione";

                        return new Cliente();
                    }

                    // endpoint va controllato se il result della registrazione è true e poi va fatta la login
                    var loginResult = await Login(mobileUser.username, cliente.Password);

                    // A login answer with Code 0 is the only accepted outcome. A null answer from
                    // a failed login request also counts as failure, even though registration
                    // itself succeeded.
                    if (loginResult != null && loginResult.Code == 0)
                    {
                        ClienteDAO.errorID = 0;
                        // The stored user is the one returned by login, not the object passed in,
                        // so server-assigned fields such as IdRef are present.
                        ClienteDAO.User = loginResult.Utente;
                        Variabili.Login = true;
                        Variabili.Username = mobileUser.username;
                        Variabili.Password = cliente.Password;
                    }
                    else
                    {
                        ClienteDAO.errorID = 10;
                        ClienteDAO.error = "Errore nelle registrazione";
                        return new Cliente();
                    }


                    // Returns the same object just stored in ClienteDAO.User.
                    return ClienteDAO.User;


                }
            }
            catch (Exception e)
            {
                // On an exception only errorID changes, so ClienteDAO.error keeps whatever text it
                // held before.
                ClienteDAO.errorID = 10;
                return new Cliente();
            }
        }

        /// <summary>
        /// Posts the serialized Cliente in one request. When the server accepts it and returns a
        /// user, ClienteDAO.User is replaced with that copy and errorID is set to 0. Each failure
        /// sets errorID 10 and a specific Italian message (the server's own when it sends one),
        /// then returns an empty Cliente.
        /// </summary>
        public static async Task<Cliente> UpdateUtente(Cliente cliente)
        {
            try
            {
                string jsonUtente = JsonConvert.SerializeObject(cliente);
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("Utente",jsonUtente)
                    });
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.UPDATE_UTENTE_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    // The same MobileUserResult wrapper as registration is expected, but here its
                    // User field carries the updated profile.
                    MobileUserResult mobileUser = JsonConvert.DeserializeObject<MobileUserResult>(responseString);

                    if (mobileUser == null)
                    {
                        ClienteDAO.errorID = 10;
                        return new Cliente();
                    }

                    if (!mobileUser.result)
                    {
                        ClienteDAO.errorID = 10;

                        ClienteDAO.error = (mobileUser.error != null && !String.IsNullOrEmpty(mobileUser.error)) ? mobileUser.error : "Errore nella richiesta di modifica (I dati inseriti non sono stati validati dal server)";

                        return new Cliente();
                    }

                    // A positive result without user data still counts as failure, so
                    // ClienteDAO.User is never set to null by this method.
                    if (mobileUser.User == null)
                    {
                        ClienteDAO.errorID = 10;
                        ClienteDAO.error = "Errore nella richiesta di modifica. (Non è stato possibile ricevere i dati dal server)";
                        return new Cliente();
                    }

                    ClienteDAO.errorID = 0;
                    ClienteDAO.User = mobileUser.User;
                    // Only a non-empty password replaces the stored one. An update without a
                    // password therefore keeps the credentials that Execute's LOGIN task later
                    // reads.
                    if (!String.IsNullOrEmpty(cliente.Password))
                    {
                        Variabili.Password = cliente.Password;
                    }
                    return ClienteDAO.User;
                };
            }
            catch (Exception e)
            {
                // Unlike RegisterUtente's catch, this one also sets a message, so the user sees
                // why the update failed.
                ClienteDAO.errorID = 10;
                ClienteDAO.error = "Errore nella richiesta di modifica. (Non è stato possibile elaborare i dati ricevuti dal server)";
                return new Cliente();
            }
        }

        /// <summary>
        /// Posts the user id and reads the body as a JSON boolean. Any failure, including a body
        /// that is not a boolean, gives false. Execute's LOGIN branch uses it to fill IsEsercente.
        /// </summary>
        public static async Task<Boolean> IsSeller(int idRef)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdUtente",idRef.ToString())
                    });
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.IS_SELLER_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return false;
                    }

                    // A body such as true or false becomes the result directly; any other JSON
                    // throws and ends in the catch.
                    return JsonConvert.DeserializeObject<Boolean>(responseString);
                };
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a GET with no body, and the JSON array of ints it returns is used by
        /// JsonConfigurazione to extend category filters. Every failure path returns a new empty
        /// list, so after a failed request callers can check Count without a null test.
        /// </summary>
        public static async Task<List<Int32>> GetIdsCategorieSchedaProdottiDaEscludere()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.GET_IDS_CATEGORIE_SCHEDA_PRODOTTI_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return new List<int>();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return new List<int>();
                    }

                    // The reply must be a JSON array of integers, for example [3,8].
                    return JsonConvert.DeserializeObject<List<Int32>>(responseString);
                };
            }
            catch (Exception e)
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// Same request and failure handling as GetIdsCategorieSchedaProdottiDaEscludere; only the
        /// task constant differs.
        /// </summary>
        public static async Task<List<Int32>> GetIdsSchedaProdottiDaEscludere()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.GET_IDS_SCHEDA_PRODOTTI_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return new List<int>();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return new List<int>();
                    }

                    return JsonConvert.DeserializeObject<List<Int32>>(responseString);
                };
            }
            catch (Exception e)
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// Same shape again; JsonConfigurazione uses the result to extend merchant filters.
        /// </summary>
        public static async Task<List<Int32>> GetIdsEsercentiNonAbbonati()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.GET_IDS_ESERCENTI_NON_ABBONATI_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return new List<int>();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return new List<int>();
                    }

                    return JsonConvert.DeserializeObject<List<Int32>>(responseString);
                };
            }
            catch (Exception e)
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// The whole order object is serialized into the single Ordine field. The reply is a
        /// ResponseOrdine, or null on failure.
        /// </summary>
        public static async Task<ResponseOrdine> CheckOutVenditaWeb(VenditaWebOrdine ordine)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Ordine",JsonConvert.SerializeObject(ordine))};
            return await ExecutePostAsync<ResponseOrdine>(string.Format(Costanti.BASE_URL, Costanti.CHECKOUT_VENDITA_WEB_MOBILE_TASK), keyValue);

        }

        /// <summary>
        /// Booking counterpart of CheckOutVenditaWeb, with the same single Ordine field and reply
        /// type.
        /// </summary>
        public static async Task<ResponseOrdine> CheckOutPrenotazioneWeb(PrenotazioneWebOrdine ordine)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Ordine",JsonConvert.SerializeObject(ordine))};
            return await ExecutePostAsync<ResponseOrdine>(string.Format(Costanti.BASE_URL, Costanti.CHECKOUT_PRENOTAZIONE_WEB_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Posts the sale id and reads the body as a JSON number. A failed request, a blank body
        /// and an unparseable body all return 0, so a real total of zero and a failure look the
        /// same to the caller.
        /// </summary>
        public static async Task<decimal> GetTotaleVendita(int idVendita)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdVendita",idVendita.ToString())
                    });
                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;
                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }
                    //richiesta one shot
                    String url = ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseUrl + "?"
                        + Costanti.OPTION + "=" + Costanti.OPTION_DATA_MOBILE + "&"
                        + Costanti.TASK + "=" + Costanti.MODEL_MOBILE + Costanti.GET_TOTALE_VENDITA_MOBILE_TASK + "&"
                        + Costanti.FORMAT + "=" + Costanti.FORMAT_DATA_MOBILE;

                    HttpResponseMessage response = await client.PostAsync(url, content);
                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        // 0m is the decimal zero used as the failure value on every path of this
                        // method.
                        return 0m;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return 0m;
                    }

                    return JsonConvert.DeserializeObject<Decimal>(responseString);
                };
            }
            catch (Exception e)
            {
                return 0m;
            }
        }

        /// <summary>
        /// Optional filters are sent as empty strings when unset. A category id of 0 or below, an
        /// empty search or order, or no logged-in user each produce "" for their field. Page goes
        /// as given and Count is always PAGE_SIZE.
        /// </summary>
        public static async Task<List<EsercenteCategoria>> GetCategorieEsercente(int idEsercenteCategoria, int page, String search, string order = null)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdEsercenteCategoria",(idEsercenteCategoria > 0) ? idEsercenteCategoria.ToString() : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : ""),
                    new KeyValuePair<string, string>("Order",(!String.IsNullOrEmpty(order)) ? order : "")};
            // The reply is parsed as a bare JSON array of categories, so null means the request or
            // parsing failed.
            return await ExecutePostAsync<List<EsercenteCategoria>>(string.Format(Costanti.BASE_URL, Costanti.GET_CATEGORIE_ESERCENTI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Same convention: IdCategoria, IdEsercenteCategoria and IdEsercente are sent only when
        /// above zero, and IdCliente only when someone is logged in.
        /// </summary>
        public static async Task<List<ArticoloCategoria>> GetCategorie(int idCategoria, int page, String search, int idEsercenteCategoria = 0, int idEsercente = 0)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCategoria",(idCategoria > 0) ? idCategoria.ToString() : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : ""),
                    new KeyValuePair<string, string>("IdEsercenteCategoria",(idEsercenteCategoria > 0) ? idEsercenteCategoria.ToString() : ""),
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : "")};
            return await ExecutePostAsync<List<ArticoloCategoria>>(string.Format(Costanti.BASE_URL, Costanti.GET_CATEGORIE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Unlike the other ids, IdCategoria is sent whenever it is zero or more. So 0 goes out as
        /// "0", and only a negative value such as -1 becomes "". InOfferta is sent as its integer
        /// text and Prenotabile as "1" or "0".
        /// </summary>
        public static async Task<List<Articolo>> GetArticoli(int idCategoria, int idArticolo, int idEsercente, int page, String search, String order, int inOfferta, Boolean prenotabile, int idEsercenteCategoria = 0)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCategoria", (idCategoria >= 0) ? idCategoria.ToString() : ""),
                    new KeyValuePair<string, string>("IdArticolo", idArticolo > 0 ? idArticolo.ToString() : ""),
                    new KeyValuePair<string, string>("IdEsercente", idEsercente > 0 ? idEsercente.ToString() : ""),
                    new KeyValuePair<string, string>("Search", !String.IsNullOrEmpty(search) ? search : ""),
                    new KeyValuePair<string, string>("Order", !String.IsNullOrEmpty(order) ? order : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count", Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("InOfferta", inOfferta.ToString()),
                    new KeyValuePair<string, string>("Prenotabile", prenotabile ? "1" : "0"),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : ""),
                    new KeyValuePair<string, string>("IdEsercenteCategoria",(idEsercenteCategoria > 0) ? idEsercenteCategoria.ToString() : "")};
            return await ExecutePostAsync<List<Articolo>>(string.Format(Costanti.BASE_URL, Costanti.GET_ARTICOLI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Fixes the article id to 0, which GetArticoli turns into an empty IdArticolo, and
        /// forwards the other filters unchanged.
        /// </summary>
        public static async Task<List<Articolo>> GetArticoliByIdCategoria(int idCategoria, int page, String search, String order, int inOfferta, Boolean prenotabile, int idEsercenteCategoria = 0, int idEsercente = 0)
        {
            return await GetArticoli(idCategoria, 0, idEsercente, page, search, order, inOfferta, prenotabile,idEsercenteCategoria);
        }

        /// <summary>
        /// Passes category 0, which GetArticoli sends as IdCategoria "0" rather than leaving the
        /// field empty.
        /// </summary>
        public static async Task<List<Articolo>> GetArticoliByIdEsercente(int idEsercente, int page, String search, String order, int inOfferta, Boolean prenotabile)
        {
            return await GetArticoli(0, 0, idEsercente, page, search, order, inOfferta, prenotabile,0);
        }

        /// <summary>
        /// Fetches page 0 filtered by article id with no search or order, then returns the first
        /// element. A failed request (null) or an empty list yields a new empty Articolo, never
        /// null.
        /// </summary>
        public static async Task<Articolo> GetArticolo(int idArticolo)
        {
            List<Articolo> lista = await GetArticoli(0, idArticolo, 0, 0, "", "", 0, false,0);
            if (lista == null || lista.Count == 0)
            {
                return new Articolo();
            }
            else
            {
                return lista.FirstOrDefault();
            }
        }

        /// <summary>
        /// ClienteDAO.User must be set, or building the fields throws before any request is made.
        /// Stato is sent as its integer text.
        /// </summary>
        public static async Task<List<PrenotazioneWeb>> GetPrenotazioni(int stato)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString()),
                    new KeyValuePair<string, string>("Stato",stato.ToString())};
            return await ExecutePostAsync<List<PrenotazioneWeb>>(string.Format(Costanti.BASE_URL, Costanti.GET_PRENOTAZIONI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// This wrapper and the two below pass 0, 1 and 2 as the state.
        /// </summary>
        public static async Task<List<PrenotazioneWeb>> GetPrenotazioniInAttesa()
        {
            return await GetPrenotazioni(0);
        }

        public static async Task<List<PrenotazioneWeb>> GetPrenotazioniConfermate()
        {
            return await GetPrenotazioni(1);
        }

        public static async Task<List<PrenotazioneWeb>> GetPrenotazioniAnnullate()
        {
            return await GetPrenotazioni(2);
        }

        /// <summary>
        /// Needs a logged-in user, like GetPrenotazioni. Utilizzate is sent as "1" or "0", and the
        /// other optional fields as "" when unset.
        /// </summary>
        public static async Task<List<Promozione>> GetPromozioni(int page, String order, Boolean utilizzate, String search, String filtrodata, int idEsercente = 0)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString()),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Order",(!String.IsNullOrEmpty(order)) ? order : ""),
                    new KeyValuePair<string, string>("Utilizzate",(utilizzate) ? "1" : "0"),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("FiltroData",(!String.IsNullOrEmpty(filtrodata)) ? filtrodata : ""),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : "")};
            return await ExecutePostAsync<List<Promozione>>(string.Format(Costanti.BASE_URL, Costanti.GET_PROMOZIONI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// This method and GetPromozioniUsate differ only in the Utilizzate flag: false here, true
        /// there.
        /// </summary>
        public static async Task<List<Promozione>> GetPromozioniDisponibili(int page, String order, String search, String filtrodata, int idEsercente = 0)
        {
            return await GetPromozioni(page, order, false, search, filtrodata, idEsercente);
        }


        public static async Task<List<Promozione>> GetPromozioniUsate(int page, String order, String search, String filtrodata, int idEsercente = 0)
        {
            return await GetPromozioni(page, order, true, search, filtrodata, idEsercente);
        }

        /// <summary>
        /// Sends both the booking id and the current user's id, so it also requires
        /// ClienteDAO.User.
        /// </summary>
        public static async Task<PrenotazioneWeb> GetPrenotazione(int idPrenotazione)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdPrenotazione",idPrenotazione.ToString()),
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString())};
            return await ExecutePostAsync<PrenotazioneWeb>(string.Format(Costanti.BASE_URL, Costanti.GET_PRENOTAZIONE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Sends the promotion id with the current user's id, so ClienteDAO.User must be set.
        /// IdEsercente is "" unless positive.
        /// </summary>
        public static async Task<Promozione> GetPromozione(int idPromozione, Boolean utilizzate, String filtrodata, int idEsercente = 0)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdPromozione",idPromozione.ToString()),
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString()),
                    new KeyValuePair<string, string>("Utilizzate",utilizzate ? "1" : "0"),
                    new KeyValuePair<string, string>("FiltroData",(!String.IsNullOrEmpty(filtrodata)) ? filtrodata : ""),
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : "")};
            return await ExecutePostAsync<Promozione>(string.Format(Costanti.BASE_URL, Costanti.GET_PROMOZIONE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Lists the current user's sales and requires ClienteDAO.User.
        /// </summary>
        public static async Task<List<VenditaWeb>> GetVendite()
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString())};
            return await ExecutePostAsync<List<VenditaWeb>>(string.Format(Costanti.BASE_URL, Costanti.GET_VENDITE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Single-sale lookup with the same logged-in precondition.
        /// </summary>
        public static async Task<VenditaWeb> GetVendita(int idVendita)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdVendita",idVendita.ToString()),
                    new KeyValuePair<string, string>("IdUtente",ClienteDAO.User.IdRef.ToString())};
            return await ExecutePostAsync<VenditaWeb>(string.Format(Costanti.BASE_URL, Costanti.GET_VENDITA_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Private worker behind the public GetEsercenti overloads and GetEsercente.
        /// </summary>
        private static async Task<List<Esercente>> GetEsercenti(int[] idEsercenti, int idEsercente, int page, String search, String order)
        {
            // A non-empty id array is sent as a bracketed comma-separated list; for example {4, 9}
            // becomes "[4,9]", and null or empty becomes "".
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdEsercenti",(idEsercenti != null && idEsercenti.Length > 0) ? String.Format("[{0}]", String.Join(",",idEsercenti)) : ""),
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : ""),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("Order",(!String.IsNullOrEmpty(order)) ? order : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")};
            return await ExecutePostAsync<List<Esercente>>(string.Format(Costanti.BASE_URL, Costanti.GET_ESERCENTI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Passes null fields, so ExecutePostAsync issues a GET.
        /// </summary>
        public static async Task<List<Esercente>> GetEsercentiPrenotazioni()
        {
            return await ExecutePostAsync<List<Esercente>>(string.Format(Costanti.BASE_URL, Costanti.GET_ESERCENTI_PRENOTAZIONI_MOBILE_TASK), null);
        }

        /// <summary>
        /// Passes an empty id array and merchant 0, so both id fields are sent as "".
        /// </summary>
        public static async Task<List<Esercente>> GetEsercenti(int page, String search, String order)
        {
            return await GetEsercenti(new int[] { }, 0, page, search, order);
        }

        public static async Task<List<Esercente>> GetEsercenti(int[] idEsercenti, int page, String search, String order)
        {
            return await GetEsercenti(idEsercenti, 0, page, search, order);
        }

        /// <summary>
        /// Queries page 0 with no search and returns the first match, or a new empty Esercente when
        /// nothing comes back.
        /// </summary>
        public static async Task<Esercente> GetEsercente(int idEsercente)
        {
            List<Esercente> lista = await GetEsercenti(new int[] { }, idEsercente, 0, "", "");
            if (lista == null || lista.Count == 0)
            {
                return new Esercente();
            }
            else
            {
                return lista.FirstOrDefault();
            }
        }

        /// <summary>
        /// osUrl is the task constant placed into BASE_URL, which lets the Android and Apple
        /// methods share one request. badge defaults to "", so Android sends an empty pushbadge
        /// field.
        /// </summary>
        private static void RegisterToPushService(string osUrl, string deviceTocken, string deviceId, string deviceName, string deviceModel, string deviceVersion, String badge = "")
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("devicetoken",deviceTocken),
                    new KeyValuePair<string, string>("deviceid",deviceId),
                    new KeyValuePair<string, string>("devicename",deviceName),
                    new KeyValuePair<string, string>("devicemodel",deviceModel),
                    new KeyValuePair<string, string>("deviceversion",deviceVersion),
                    new KeyValuePair<string, string>("pushbadge",badge)};
            // Not awaited: ExecutePostAsyncVoid returns at its first await, and its outcome is
            // never observed.
            ExecutePostAsyncVoid(string.Format(Costanti.BASE_URL, osUrl), keyValue);
        }

        public static void RegisterToPushServiceAndroid(string deviceTocken, string deviceId, string deviceName, string deviceModel, string deviceVersion)
        {
            RegisterToPushService(Costanti.SAVE_ANDROID_DEVICE_MOBILE_TASK, deviceTocken, deviceId, deviceName, deviceModel, deviceVersion);
        }

        /// <summary>
        /// The badge count goes out as its integer text.
        /// </summary>
        public static void RegisterToPushServiceApple(string deviceTocken, string deviceId, string deviceName, string deviceModel, string deviceVersion, int badge)
        {
            RegisterToPushService(Costanti.SAVE_APPLE_DEVICE_MOBILE_TASK, deviceTocken, deviceId, deviceName, deviceModel, deviceVersion,badge.ToString());
        }

        /// <summary>
        /// Links a device token to a user id. The public Android and Apple variants pass the fixed
        /// brand strings "ANDROID" and "APPLE".
        /// </summary>
        private static void RegisterUserToPushService(string deviceTocken, string deviceBrand, int idUtente)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("devicetoken",deviceTocken),
                    new KeyValuePair<string, string>("devicebrand",deviceBrand),
                    new KeyValuePair<string, string>("IdUtente",idUtente.ToString())};
            ExecutePostAsyncVoid(string.Format(Costanti.BASE_URL, Costanti.SAVE_USER_DEVICE_MOBILE_TASK), keyValue);
        }

        public static void RegisterUserToPushServiceAndroid(string deviceTocken, int idUtente)
        {
            RegisterUserToPushService(deviceTocken, "ANDROID", idUtente);
        }

        public static void RegisterUserToPushServiceApple(string deviceTocken, int idUtente)
        {
            RegisterUserToPushService(deviceTocken, "APPLE", idUtente);
        }

        /// <summary>
        /// GET with no parameters; null means failure.
        /// </summary>
        public static async Task<List<Nazione>> GetNazioni()
        {
            return await ExecutePostAsync<List<Nazione>>(string.Format(Costanti.BASE_URL, Costanti.GET_NAZIONI_MOBILE_TASK), null);
        }

        public static async Task<List<Comune>> GetComuni()
        {
            return await ExecutePostAsync<List<Comune>>(string.Format(Costanti.BASE_URL, Costanti.GET_COMUNI_MOBILE_TASK), null);
        }
        /// <summary>
        /// GetComuni, GetComuniPrenotazioni and GetComuniVendita hit the same task. The plain
        /// version uses GET, while the other two POST a single flag field set to "1".
        /// </summary>
        public static async Task<List<Comune>> GetComuniPrenotazioni()
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("isPrenotazioni","1")};
            return await ExecutePostAsync<List<Comune>>(string.Format(Costanti.BASE_URL, Costanti.GET_COMUNI_MOBILE_TASK), keyValue);
        }
        public static async Task<List<Comune>> GetComuniVendita()
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("isVendite","1")};
            return await ExecutePostAsync<List<Comune>>(string.Format(Costanti.BASE_URL, Costanti.GET_COMUNI_MOBILE_TASK), keyValue);
        }

        public static async Task<List<Genere>> GetGeneri()
        {
            return await ExecutePostAsync<List<Genere>>(string.Format(Costanti.BASE_URL, Costanti.GET_GENERI_MOBILE_TASK), null);
        }

        /// <summary>
        /// The contact is serialized into the Recapito field; the server's Response, or null, comes
        /// back.
        /// </summary>
        public static async Task<Response> SetRecapito(Recapito recapito)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Recapito",JsonConvert.SerializeObject(recapito))};
            return await ExecutePostAsync<Response>(string.Format(Costanti.BASE_URL, Costanti.SET_RECAPITO_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// IdCliente is "" when no user is logged in, so this call and GetRecapito do not throw
        /// without a user; the server simply receives the empty value.
        /// </summary>
        public static async Task<Response> DeleteRecapito(int idrecapito)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString():""),
                    new KeyValuePair<string, string>("IdRecapito",idrecapito.ToString())};
            return await ExecutePostAsync<Response>(string.Format(Costanti.BASE_URL, Costanti.DELETE_RECAPITO_MOBILE_TASK), keyValue);
        }

        public static async Task<Recapito> GetRecapito(int idrecapito)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : ""),
                    new KeyValuePair<string, string>("IdRecapito",idrecapito.ToString())};
            return await ExecutePostAsync<Recapito>(string.Format(Costanti.BASE_URL, Costanti.GET_RECAPITO_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Same optional IdCliente handling, returning the full list or null.
        /// </summary>
        public static async Task<List<Recapito>> GetRecapiti()
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")};
            return await ExecutePostAsync<List<Recapito>>(string.Format(Costanti.BASE_URL, Costanti.GET_RECAPITI_MOBILE_TASK), keyValue);
        }

        public static async Task<List<RecapitoTipo>> GetRecapitoTipi()
        {
            return await ExecutePostAsync<List<RecapitoTipo>>(string.Format(Costanti.BASE_URL, Costanti.GET_RECAPITI_TIPO_GENERI_MOBILE_TASK), null);
        }

        /// <summary>
        /// IdEsercente is "" unless positive.
        /// </summary>
        public static async Task<List<PrenotazioneDisponibilita>> GetPrenotazioneDisponibilita(int idEsercente)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : "")
                            };
            return await ExecutePostAsync<List<PrenotazioneDisponibilita>>(string.Format(Costanti.BASE_URL, Costanti.GET_PRENOTAZIONI_DISPONIBILITA_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Private worker for the content queries. IdCategoria and IdContenuto are always sent as
        /// numbers, 0 included. The two id arrays become "[a,b]" lists or "", and IdEsercente is ""
        /// unless positive.
        /// </summary>
        private static async Task<List<ContenutoWeb>> GetContenutiWeb(int idCategoria, int[] idCategorie, int idContenuto, int[] idContenuti, String search, String order, int page, int idEsercente = 0)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCategoria",idCategoria.ToString()),
                    new KeyValuePair<string, string>("IdCategorie",(idCategorie != null && idCategorie.Length > 0) ? String.Format("[{0}]", String.Join(",",idCategorie)) : ""),
                    new KeyValuePair<string, string>("IdContenuto",idContenuto.ToString()),
                    new KeyValuePair<string, string>("IdContenuti",(idContenuti != null && idContenuti.Length > 0) ? String.Format("[{0}]", String.Join(",",idContenuti)) : ""),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("Order",(!String.IsNullOrEmpty(order)) ? order : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString()),
                    new KeyValuePair<string, string>("IdEsercente",(idEsercente > 0) ? idEsercente.ToString() : "")};
            return await ExecutePostAsync<List<ContenutoWeb>>(string.Format(Costanti.BASE_URL, Costanti.GET_CONTENUTI_WEB_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Filters by one category id, with empty arrays and content id 0.
        /// </summary>
        public static async Task<List<ContenutoWeb>> GetContenutiWebByCategoryId(int idCategoria, String search, String order, int page, int idEsercente = 0)
        {
            return await GetContenutiWeb(idCategoria, new int[] { }, 0, new int[] { }, search, order, page, idEsercente);
        }

        /// <summary>
        /// Filters by a set of categories, which the worker sends as a bracketed list.
        /// </summary>
        public static async Task<List<ContenutoWeb>> GetContenutiWebByCategoriesId(int[] idCategorie, String search, String order, int page, int idEsercente = 0)
        {
            return await GetContenutiWeb(0, idCategorie, 0, new int[] { }, search, order, page, idEsercente);
        }

        /// <summary>
        /// Looks a single item up by IdContenuto on page 0. It returns the first result, or a new
        /// empty ContenutoWeb when the request fails or finds nothing.
        /// </summary>
        public static async Task<ContenutoWeb> GetContenutoWebById(int idContenuto)
        {
            List<ContenutoWeb> lista = await GetContenutiWeb(0, new int[] { }, idContenuto, new int[] { }, "", "", 0);
            if (lista == null || lista.Count == 0)
            {
                return new ContenutoWeb();
            }
            else
            {
                return lista.FirstOrDefault();
            }
        }

        /// <summary>
        /// Does not forward an IdEsercente, so that field is always sent as "".
        /// </summary>
        public static async Task<List<ContenutoWeb>> GetContenutiWebByIds(int[] idContenuti, String search, String order, int page)
        {
            return await GetContenutiWeb(0, new int[] { }, 0, idContenuti, search, order, page);
        }

        /// <summary>
        /// Private worker for the category listings; the single parent id and the id array are sent
        /// on every call.
        /// </summary>
        private static async Task<List<ContenutoWebCategoria>> GetCategorieContenutiWeb(int idCategoria, int[] idCategorie, int page, String search, String order)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdCategorie",(idCategorie != null && idCategorie.Length > 0) ? String.Format("[{0}]", String.Join(",",idCategorie)) : ""),
                    new KeyValuePair<string, string>("IdCategoria",idCategoria.ToString()),
                    new KeyValuePair<string, string>("Search",(!String.IsNullOrEmpty(search)) ? search : ""),
                    new KeyValuePair<string, string>("Order",(!String.IsNullOrEmpty(order)) ? order : ""),
                    new KeyValuePair<string, string>("Page", page.ToString()),
                    new KeyValuePair<string, string>("Count",Costanti.PAGE_SIZE.ToString())};
            return await ExecutePostAsync<List<ContenutoWebCategoria>>(string.Format(Costanti.BASE_URL, Costanti.GET_CATEGORIE_CONTENUTI_WEB_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Passes only the parent id, with an empty array.
        /// </summary>
        public static async Task<List<ContenutoWebCategoria>> GetCategorieContenutiWebByFatherId(int idCategoria, int page, String search, String order)
        {
            return await GetCategorieContenutiWeb(idCategoria, new int[] { }, page, search, order);
        }

        public static async Task<List<ContenutoWebCategoria>> GetCategorieContenutiWebByIds(int[] idCategorie, int page, String search, String order)
        {
            return await GetCategorieContenutiWeb(0, idCategorie, page, search, order);
        }

        /// <summary>
        /// Passes parent 0 and an empty array, so IdCategoria is "0" and IdCategorie is "".
        /// </summary>
        public static async Task<List<ContenutoWebCategoria>> GetCategorieContenutiWeb(int page, String search, String order)
        {
            return await GetCategorieContenutiWeb(0, new int[] { }, page, search, order);
        }

        public static async Task<ContenutoWebCategoria> GetCategoriaContenutiWebById(int idCategoria)
        {
            // The single id travels in the array field, so 12 becomes IdCategorie "[12]", while
            // IdCategoria is sent as "0".
            List<ContenutoWebCategoria> lista = await GetCategorieContenutiWeb(0, new[] { idCategoria }, 0, "", "");
            if (lista == null || lista.Count == 0)
            {
                return new ContenutoWebCategoria();
            }
            else
            {
                return lista.FirstOrDefault();
            }
        }

        /// <summary>
        /// Both cancellation requests send one id and read a MobileUserResult, or null on failure.
        /// </summary>
        public static async Task<MobileUserResult> RichiediAnnullamentoPrenotazione(int idPrenotazione)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.RICHIESTA_ANNULLAMENTO_PRENOTAZIONE_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdPrenotazione",idPrenotazione.ToString())};
            return await ExecutePostAsync<MobileUserResult>(url, keyValue);
        }

        public static async Task<MobileUserResult> RichiediAnnullamentoVendita(int idVendita)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.RICHIESTA_ANNULLAMENTO_VENDITA_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdVendita",idVendita.ToString())};
            return await ExecutePostAsync<MobileUserResult>(url, keyValue);
        }

        /// <summary>
        /// GET with no parameters, parsed as a single Filtri object.
        /// </summary>
        public static async Task<Filtri> GetFiltri()
        {
            return await ExecutePostAsync<Filtri>(string.Format(Costanti.BASE_URL, Costanti.GET_FILTRI_RICERCA_MOBILE_TASK), null);
        }

        public static async Task<List<LocationTipo>> GetLocationTipi()
        {
            return await ExecutePostAsync<List<LocationTipo>>(string.Format(Costanti.BASE_URL, Costanti.GET_LOCATION_TIPI_MOBILE_TASK), null);
        }

        /// <summary>
        /// The same task accepts either key: isId picks IdLocation, otherwise CodiceLocation, and
        /// the value is sent as given.
        /// </summary>
        private static async Task<Location> GetLocationBy(String idOCodice, bool isId)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.GET_LOCATION_FROM_ID_OR_CODICE_MOBILE_TASK);
            String kName = isId ? "IdLocation" : "CodiceLocation";
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>(kName,idOCodice)};
            return await ExecutePostAsync<Location>(url, keyValue);
        }

        /// <summary>
        /// The integer id is converted to text and sent as IdLocation.
        /// </summary>
        public static async Task<Location> GetLocationById(int id)
        {
            return await GetLocationBy(id.ToString(), true);
        }

        public static async Task<Location> GetLocationByCodice(string codice)
        {
            return await GetLocationBy(codice, false);
        }

        /// <summary>
        /// Data is formatted with the universal sortable "u" pattern and its trailing Z removed,
        /// leaving date and time separated by a space. IdCliente is "" without a logged-in user.
        /// </summary>
        public static async Task<TurniPlanner> GetTurniDisponibili(int idLocation, DateTime data)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.GET_TURNI_DISPONIBILI_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocation",idLocation.ToString()),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")
            };
            return await ExecutePostAsync<TurniPlanner>(url, keyValue);
        }

        /// <summary>
        /// Multi-location variant that sends IdLocations instead of IdLocation to the same task.
        /// </summary>
        public static async Task<TurniPlanner> GetTurniDisponibili(List<Location> locations, DateTime data)
        {
            string strIds = "";

            // Builds a comma list from each location's id; for example ids 3 and 7 give "3,7,"
            // before trimming.
            foreach (Location l in locations)
            {
                strIds = strIds + l.id + ",";
            }

            // Drops the trailing comma, so "3,7," becomes "3,7" and "5," becomes "5". An empty
            // list leaves "", and the length check keeps Remove from running on it.
            if (strIds.Length > 1) strIds = strIds.Remove(strIds.Length - 1);

            string url = string.Format(Costanti.BASE_URL, Costanti.GET_TURNI_DISPONIBILI_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocations",strIds),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")
            };
            return await ExecutePostAsync<TurniPlanner>(url, keyValue);
        }

        /// <summary>
        /// Wraps a one-item booking in a PrenotazioneWebOrdine and sends it as JSON in Ordine,
        /// while also sending location, date and note as separate fields.
        /// </summary>
        public static async Task<MobileUserResult> SetPlanner(int idLocation, DateTime data, String note)
        {
            // The booking always has quantity 1, origin "APP", creation time UtcNow and merchant
            // 0.
            PrenotazioneWeb prenotazione = new PrenotazioneWeb();
            prenotazione.NoteCliente = note;
            prenotazione.Quantita = 1;
            prenotazione.DataPrenotazione = data;
            prenotazione.Origine = "APP";
            prenotazione.DataCreazione = DateTime.UtcNow;
            // Without a logged-in user both the booking and the order carry client id 0 instead of
            // throwing.
            prenotazione.IdCliente = (ClienteDAO.User != null) ? ClienteDAO.User.IdRef : 0;
            prenotazione.IdEsercente = 0;
            PrenotazioneWebOrdine prenotazioneWebOrdine = new PrenotazioneWebOrdine
            {
                Prenotazioni = new List<PrenotazioneWeb> { prenotazione },
                IdUtente = (ClienteDAO.User != null) ? ClienteDAO.User.IdRef : 0
            };

            string jsonOrdine = JsonConvert.SerializeObject(prenotazioneWebOrdine);

            string url = string.Format(Costanti.BASE_URL, Costanti.SET_TURNO_PLANNER_MOBILE_TASK);
            // Note is sent as given, and Data uses the same "u" format without the Z as the
            // availability queries.
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocation",idLocation.ToString()),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("Note",note),
                    new KeyValuePair<string, string>("Ordine",jsonOrdine)
            };
            return await ExecutePostAsync<MobileUserResult>(url, keyValue);
        }

        /// <summary>
        /// IdUtente is "" when nobody is logged in.
        /// </summary>
        public static async Task<List<Location>> GetLocationsByTipo(int idTipo)
        {
            string IdUtente = "";
            if (ClienteDAO.User != null) IdUtente = ClienteDAO.User.IdRef.ToString();
            string url = string.Format(Costanti.BASE_URL, Costanti.GET_LOCATIONS_BY_TIPO_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocationTipo",idTipo.ToString()),
                    new KeyValuePair<string, string>("IdUtente",IdUtente)};
            return await ExecutePostAsync<List<Location>>(url, keyValue);
        }

        /// <summary>
        /// GET for a single content item; null when nothing could be read.
        /// </summary>
        public static async Task<ContenutoWeb> GetBanner()
        {
            return await ExecutePostAsync<ContenutoWeb>(string.Format(Costanti.BASE_URL, Costanti.GET_BANNER_MOBILE_TASK), null);
        }

        /// <summary>
        /// Puts the amounts into a Transazione whose payment split takes wallet, cashback and
        /// complementary currency from the arguments, with Punti fixed at 0. The transaction is
        /// then sent serialized in one field.
        /// </summary>
        public static async Task<MobileUserResult> GeneraTransazioneOnline(int idCliente, int idEsercente, decimal totale, decimal importoFinale, decimal wallet, decimal cashback, decimal moneta)
        {
            ModalitaPagamento modalitaPagamento = new ModalitaPagamento
            {
                Wallet = wallet,
                CashBack = cashback,
                MonetaComplementare = moneta,
                Punti = 0
            };
            Transazione transazione = new Transazione
            {
                IdCliente = idCliente,
                IdEsercente = idEsercente,
                Importo = totale,
                ImportoFinale = importoFinale,
                ModalitaPagamento = modalitaPagamento
            };

            string jsonTransazione = JsonConvert.SerializeObject(transazione);

            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Transazione",jsonTransazione)};
            return await ExecutePostAsync<MobileUserResult>(string.Format(Costanti.BASE_URL, Costanti.GENERA_TRANSAZIONE_ONLINE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// As an async void method it cannot be awaited, so PlannerLoginRichiesto changes some time
        /// after the call returns. The setting changes only when a configuration was received; on
        /// failure the current value stays.
        /// </summary>
        public static async void GetConfig()
        {
            DBConfigurazione cc = await ExecutePostAsync<DBConfigurazione>(string.Format(Costanti.BASE_URL, Costanti.GET_CONFIGURAZIONE_MOBILE_TASK), null);
            if (cc != null)
                ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().PlannerLoginRichiesto = cc.VisualizzaDisponibilitaPlannerUtentiNonRegistrati;
        }

        /// <summary>
        /// Fire-and-forget, like the push registration calls; the caller gets no result.
        /// </summary>
        public static void ResetBadgeCount(string deviceTocken, string deviceBrand)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("devicetoken",deviceTocken),
                    new KeyValuePair<string, string>("devicebrand",deviceBrand)};
            ExecutePostAsyncVoid(string.Format(Costanti.BASE_URL, Costanti.GET_RESET_BADGE_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Sends IdUtente as "" when nobody is logged in and reads the reply as location types.
        /// </summary>
        public static async Task<List<LocationTipo>> GetCorsiTipi()
        {
            string IdUtente = "";
            if (ClienteDAO.User != null) IdUtente = ClienteDAO.User.IdRef.ToString();
            KeyValuePair<string, string>[] keyValue = new[]{
                new KeyValuePair<string, string>("IdUtente",IdUtente)};
            return await ExecutePostAsync<List<LocationTipo>>(string.Format(Costanti.BASE_URL, Costanti.GET_CORSI_TIPI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// Same fields as GetLocationsByTipo, but sent to the course task.
        /// </summary>
        public static async Task<List<Location>> GetCorsiByTipo(int idTipo)
        {
            string IdUtente = "";
            if (ClienteDAO.User != null) IdUtente = ClienteDAO.User.IdRef.ToString();
            string url = string.Format(Costanti.BASE_URL, Costanti.GET_CORSI_BY_TIPO_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocationTipo",idTipo.ToString()),
                    new KeyValuePair<string, string>("IdUtente",IdUtente)};
            return await ExecutePostAsync<List<Location>>(url, keyValue);
        }

        /// <summary>
        /// Builds the same one-item booking order as SetPlanner, with the same fixed values, but
        /// posts it to the course task.
        /// </summary>
        public static async Task<MobileUserResult> SetCorso(int idLocation, DateTime data, String note)
        {
            PrenotazioneWeb prenotazione = new PrenotazioneWeb();
            prenotazione.NoteCliente = note;
            prenotazione.Quantita = 1;
            prenotazione.DataPrenotazione = data;
            prenotazione.Origine = "APP";
            prenotazione.DataCreazione = DateTime.UtcNow;
            prenotazione.IdCliente = (ClienteDAO.User != null) ? ClienteDAO.User.IdRef : 0;
            prenotazione.IdEsercente = 0;
            PrenotazioneWebOrdine prenotazioneWebOrdine = new PrenotazioneWebOrdine
            {
                Prenotazioni = new List<PrenotazioneWeb> { prenotazione },
                IdUtente = (ClienteDAO.User != null) ? ClienteDAO.User.IdRef : 0
            };

            string jsonOrdine = JsonConvert.SerializeObject(prenotazioneWebOrdine);

            string url = string.Format(Costanti.BASE_URL, Costanti.SET_CORSO_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocation",idLocation.ToString()),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("Note",note),
                    new KeyValuePair<string, string>("Ordine",jsonOrdine)
            };
            return await ExecutePostAsync<MobileUserResult>(url, keyValue);
        }

        /// <summary>
        /// Same fields and date format as GetTurniDisponibili, sent to the course task.
        /// </summary>
        public static async Task<TurniPlanner> GetCorsiDisponibili(int idLocation, DateTime data)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.GET_CORSI_DISPONIBILI_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocation",idLocation.ToString()),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")
            };
            return await ExecutePostAsync<TurniPlanner>(url, keyValue);
        }

        /// <summary>
        /// Joins the location ids the same way as the planner overload, for example "3,7".
        /// </summary>
        public static async Task<TurniPlanner> GetCorsiDisponibili(List<Location> locations, DateTime data)
        {
            string strIds = "";

            foreach (Location l in locations)
            {
                strIds = strIds + l.id + ",";
            }

            if (strIds.Length > 1) strIds = strIds.Remove(strIds.Length - 1);

            string url = string.Format(Costanti.BASE_URL, Costanti.GET_CORSI_DISPONIBILI_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdLocations",strIds),
                    new KeyValuePair<string, string>("Data",data.ToString("u").Replace("Z","")),
                    new KeyValuePair<string, string>("IdCliente",(ClienteDAO.User != null) ? ClienteDAO.User.IdRef.ToString() : "")
            };
            return await ExecutePostAsync<TurniPlanner>(url, keyValue);
        }

        /// <summary>
        /// Fire-and-forget. AlMittente is sent as "True" or "False" from bool.ToString, unlike the
        /// "1"/"0" flags elsewhere. Destinatario is passed as given, null included.
        /// </summary>
        public static void SendInfoMail(String oggetto, String senderEmail, string messaggio, bool alMittente, String destinatarioEsercente = null)
        {
            String url = string.Format(Costanti.BASE_URL, Costanti.SEND_INFO_MAIL_MOBILE_TASK);
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Oggetto",oggetto),
                    new KeyValuePair<string, string>("Email",senderEmail),
                    new KeyValuePair<string, string>("Messaggio",messaggio),
                    new KeyValuePair<string, string>("AlMittente",alMittente.ToString()),
                    new KeyValuePair<string, string>("Destinatario",destinatarioEsercente)};
            ExecutePostAsyncVoid(url, keyValue);
        }

        /// <summary>
        /// The reply's JSON boolean is returned, and any failure gives false. prenotazione must not
        /// be null, or building the fields throws before the request.
        /// </summary>
        public static async Task<Boolean> SendPrenotazioneMail(bool alMittente, PrenotazioneEmail prenotazione)
        {
            string url = string.Format(Costanti.BASE_URL, Costanti.SEND_PRENOTAZIONE_INFO_MAIL_MOBILE_TASK);
            // Each blank or whitespace text field is sent as "", NumeroPersone as its number and
            // AlMittente as "True" or "False".
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("Oggetto", !String.IsNullOrWhiteSpace(prenotazione.Oggetto) ? prenotazione.Oggetto : ""),
                    new KeyValuePair<string, string>("Email", !String.IsNullOrWhiteSpace(prenotazione.Email) ? prenotazione.Email : ""),
                    new KeyValuePair<string, string>("Messaggio", !String.IsNullOrWhiteSpace(prenotazione.Messaggio) ? prenotazione.Messaggio : ""),
                    new KeyValuePair<string, string>("AlMittente", alMittente.ToString()),
                    new KeyValuePair<string, string>("Data", !String.IsNullOrWhiteSpace(prenotazione.Data) ? prenotazione.Data : ""),
                    new KeyValuePair<string, string>("NumeroPersone", prenotazione.NumeroPersone.ToString()),
                    new KeyValuePair<string, string>("NomeCognome", !String.IsNullOrWhiteSpace(prenotazione.NomeCognome) ? prenotazione.NomeCognome : ""),
                    new KeyValuePair<string, string>("Telefono", !String.IsNullOrWhiteSpace(prenotazione.Telefono) ? prenotazione.Telefono : ""),
                    new KeyValuePair<string, string>("Destinatario", !String.IsNullOrWhiteSpace(prenotazione.Destinatario) ? prenotazione.Destinatario : "")
            };
            return await ExecutePostAsyncBool(url, keyValue);
        }

        public static async Task<List<SPImage>> GetSPAlbumFromCategory(int catID)
        {
            return await GetSPAlbum(catID);
        }

        public static async Task<List<SPImage>> GetSPAlbumAll()
        {
            return await GetSPAlbum(0);
        }

        /// <summary>
        /// Uses BASE_URL_SP rather than BASE_URL. A category of 0 or more is sent as is
        /// (GetSPAlbumAll passes 0), and a negative one as "".
        /// </summary>
        private static async Task<List<SPImage>> GetSPAlbum(int catID)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("catid",(catID >= 0) ? catID.ToString() : "")};
                return await ExecutePostAsync<List<SPImage>>(string.Format(Costanti.BASE_URL_SP, Costanti.GET_SP_ALBUM_MOBILE_TASK), keyValue);
            }

            catch (Exception e)
            {
                // Only exceptions raised outside ExecutePostAsync reach this catch. A failed
                // request returns that helper's null, not this empty list.
                return new List<SPImage>();
            }

        }

        /// <summary>
        /// Same base and fallback as GetSPAlbum; the album id goes in the id field.
        /// </summary>
        public static async Task<List<SPImage>> GetSPGallery(int albumID)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("id",(albumID >= 0) ? albumID.ToString() : "")};
                return await ExecutePostAsync<List<SPImage>>(string.Format(Costanti.BASE_URL_SP, Costanti.GET_SP_GALLERY_MOBILE_TASK), keyValue);
            }

            catch (Exception e)
            {
                return new List<SPImage>();
            }

        }

        /// <summary>
        /// Builds its own request instead of using ExecutePostAsync and reads the reply as
        /// ResponseRecPwd, returning its result flag. Every failure, parse errors included, returns
        /// false.
        /// </summary>
        public static async Task<bool> SetFeedbackProdotto(int IdVenditaProdotto,string Commento,string Voto)
        {

            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdVenditaProdotto",IdVenditaProdotto.ToString()),
                    new KeyValuePair<string, string>("Commento",Commento),
                    new KeyValuePair<string, string>("Voto",Voto)
                    });

                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;

                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }

                    string url = string.Format(Costanti.BASE_URL, Costanti.SET_FEEDBACK_PRODOTTO);

                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return false;
                    }

                    try
                    {
                        // A literal null body gives a null result, whose property access throws
                        // and is caught below.
                        var result = JsonConvert.DeserializeObject<ResponseRecPwd>(responseString);

                        return result.result;
                        
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                }
            }

            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the valutazioni list from a ResponseListFeedbackProdotto wrapper; every failure
        /// path returns a new empty list.
        /// </summary>
        public static async Task<List<Review>> GetListaFeedbackProdotto(String IdProdotto)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdProdotto",IdProdotto)
                    });

                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;

                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }

                    string url = string.Format(Costanti.BASE_URL, Costanti.GET_LIST_FEEDBACK_PRODOTTO);

                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return new List<Review>();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return new List<Review>();
                    }

                    try
                    {
                        // Unlike ExecutePostAsync, this parse uses default settings and does not
                        // remove the zero-timestamp text.
                        var result = JsonConvert.DeserializeObject<ResponseListFeedbackProdotto>(responseString);

                        return result.valutazioni;
                    }
                    catch (Exception e)
                    {
                        return new List<Review>();
                    }
                }
            }

            catch (Exception e)
            {
                return new List<Review>();
            }
        }

        /// <summary>
        /// Same request shape as SetFeedbackProdotto, but a body that cannot be parsed counts as
        /// success.
        /// </summary>
        public static async Task<bool> SetProdottoPreferito(int IdUtente, int IdProdotto)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString()),
                    new KeyValuePair<string, string>("IdProdotto",IdProdotto.ToString())
                    });

                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;

                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }

                    string url = string.Format(Costanti.BASE_URL, Costanti.SET_PRODOTTO_PREFERITO);

                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return false;
                    }

                    try
                    {
                        var result = JsonConvert.DeserializeObject<ResponseRecPwd>(responseString);

                        return result.result;

                    }
                    catch (Exception e)
                    {
                        // A parse failure here, including the property access on a null result,
                        // returns true.
                        return true;
                    }
                }
            }

            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Mirrors SetProdottoPreferito for removal, with the same true on unparseable replies.
        /// </summary>
        public static async Task<bool> RemoveProdottoPreferito(int IdUtente, int IdProdotto)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString()),
                    new KeyValuePair<string, string>("IdProdotto",IdProdotto.ToString())
                    });

                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;

                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }

                    string url = string.Format(Costanti.BASE_URL, Costanti.REMOVE_PRODOTTO_PREFERITO);

                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return false;
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return false;
                    }

                    try
                    {
                        var result = JsonConvert.DeserializeObject<ResponseRecPwd>(responseString);

                        return result.result;

                    }
                    catch (Exception e)
                    {
                        return true;
                    }
                }
            }

            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the preferiti list from a ResponseProdottiPreferiti wrapper; failures give a new
        /// empty list.
        /// </summary>
        public static async Task<List<Preferiti>> GetProdottiPreferiti(int IdUtente)
        {
            try
            {
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString())
                    });

                using (var client = new HttpClient())
                {
                    client.Timeout = TIMEOUT;

                    if (!string.IsNullOrWhiteSpace(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente))
                    {
                        client.DefaultRequestHeaders.Add("CodiceEsercente", ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().CodiceEsercente);
                    }

                    string url = string.Format(Costanti.BASE_URL, Costanti.GET_PRODOTTI_PREFERITI);

                    HttpResponseMessage response = await client.PostAsync(url, content);

                    if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.OK)
                    {
                        return new List<Preferiti>();
                    }

                    string responseString = await response.Content.ReadAsStringAsync();

                    if (string.IsNullOrWhiteSpace(responseString))
                    {
                        return new List<Preferiti>();
                    }

                    try
                    {
                        var result = JsonConvert.DeserializeObject<ResponseProdottiPreferiti>(responseString);
                        return result.preferiti;
                    }
                    catch (Exception e)
                    {
                        return new List<Preferiti>();
                    }
                }
            }

            catch (Exception e)
            {
                return new List<Preferiti>();
            }
        }

        /// <summary>
        /// Unlike GetProdottiPreferiti, returns the whole wrapper from ExecutePostAsync, which is
        /// null on a failed request. The new empty wrapper covers only exceptions outside the
        /// helper.
        /// </summary>
        public static async Task<ResponseProdottiPreferiti> GetEsercentiPreferiti(int IdUtente)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString())};
                return await ExecutePostAsync<ResponseProdottiPreferiti>(string.Format(Costanti.BASE_URL, Costanti.GET_ESERCENTI_PREFERITI), keyValue);
            }

            catch (Exception e)
            {
                return new ResponseProdottiPreferiti();
            }
        }

        /// <summary>
        /// Same null-versus-empty behaviour as GetEsercentiPreferiti, sending the user and merchant
        /// ids.
        /// </summary>
        public static async Task<ResponseProdottiPreferiti> SetEsercentiPreferiti(int IdUtente, int IdEsercente)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString()),
                    new KeyValuePair<string, string>("IdEsercente",IdEsercente.ToString()),
                };
                return await ExecutePostAsync<ResponseProdottiPreferiti>(string.Format(Costanti.BASE_URL, Costanti.SET_ESERCENTI_PREFERITO), keyValue);
            }

            catch (Exception e)
            {
                return new ResponseProdottiPreferiti();
            }
        }

        /// <summary>
        /// Removal counterpart of SetEsercentiPreferiti, with the same fields and fallback.
        /// </summary>
        public static async Task<ResponseProdottiPreferiti> RemoveEsercentiPreferiti(int IdUtente, int IdEsercente)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString()),
                    new KeyValuePair<string, string>("IdEsercente",IdEsercente.ToString()),
                };
                return await ExecutePostAsync<ResponseProdottiPreferiti>(string.Format(Costanti.BASE_URL, Costanti.REMOVE_ESERCENTI_PREFERITO), keyValue);
            }

            catch (Exception e)
            {
                return new ResponseProdottiPreferiti();
            }
        }

        /// <summary>
        /// Parsed directly as a list of Preferiti; a failed request gives null.
        /// </summary>
        public static async Task<List<Preferiti>> CountEsercentiPreferiti(int IdUtente)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdUtente",IdUtente.ToString())};
                return await ExecutePostAsync<List<Preferiti>>(string.Format(Costanti.BASE_URL, Costanti.COUNT_ESERCENTI_PREFERITO), keyValue);
            }

            catch (Exception e)
            {
                return new List<Preferiti>();
            }
        }

        /// <summary>
        /// GET with no parameters; a failed request gives null rather than the empty list.
        /// </summary>
        public static async Task<List<PrenotazioneTipo>> GetTipiPrenotazione()
        {
            try
            {
                return await ExecutePostAsync<List<PrenotazioneTipo>>(String.Format(Costanti.BASE_URL,Costanti.GET_TIPI_PRENOTAZIONE), null);
            }

            catch (Exception e)
            {
                return new List<PrenotazioneTipo>();
            }
        }

        /// <summary>
        /// Same GET pattern and fallback as GetTipiPrenotazione.
        /// </summary>
        public static async Task<List<ModalitaPagamentoPrenotazioni>> GetModalitaPagamentoPrenotazione()
        {
            try
            {
                return await ExecutePostAsync<List<ModalitaPagamentoPrenotazioni>>(String.Format(Costanti.BASE_URL, Costanti.GET_MODALITA_PAGAMENTO_PRENOTAZIONI), null);
            }

            catch (Exception e)
            {
                return new List<ModalitaPagamentoPrenotazioni>();
            }
        }

        /// <summary>
        /// IdArticolo is "" unless positive, and articoli becomes "1" or "0".
        /// </summary>
        public static async Task<List<ArticoloCategoria>> getArticoloCategorieVarianti(int IdArticolo,bool articoli)
        {
            KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("IdArticolo",(IdArticolo>0) ? IdArticolo.ToString() : ""),
                    new KeyValuePair<string, string>("articoli",(articoli) ? "1" : "0")};
            return await ExecutePostAsync<List<ArticoloCategoria>>(string.Format(Costanti.BASE_URL, Costanti.GET_ARTICOLO_CATEGORIE_VARIANTI_MOBILE_TASK), keyValue);
        }

        /// <summary>
        /// appBuilding is sent in the AppVersion field. The catch returns null, just as a failed
        /// request does.
        /// </summary>
        public static async Task<Response<Aggiornamento>> ControllaAggiornamento(string appBrand, string appBuilding)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("AppBrand",appBrand),
                    new KeyValuePair<string, string>("AppVersion",appBuilding)
                    };
                return await ExecutePostAsync<Response<Aggiornamento>>(String.Format(Costanti.BASE_URL, Costanti.CHECK_VERSIONE_APP), keyValue);
            }
            catch(Exception E)
            {
                return null;
            }
        }

        /// <summary>
        /// An async void method, so callers continue at once. It posts the log text to BASE_URL
        /// formatted with ".log" and discards whatever comes back.
        /// </summary>
        public static async void InvioEmail(string log)
        {
            try
            {
                KeyValuePair<string, string>[] keyValue = new[]{
                    new KeyValuePair<string, string>("log",log)
                    };
                await ExecutePostAsync<Response<Aggiornamento>>(String.Format(Costanti.BASE_URL, ".log"), keyValue);
            }
            catch (Exception E)
            {
            }
        }


    }
}
