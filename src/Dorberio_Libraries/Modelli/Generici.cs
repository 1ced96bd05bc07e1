/*
 * Defines the shared data models and JSON helpers: a Base class carrying the SQLite key, the
 * customer record with its JSON round trip, geographic lookup types, purchase records and a Filter
 * type for query conditions. Two Newtonsoft.Json converters let customer fields accept loosely
 * typed booleans and write dates without the UTC marker. These converters are bound per property
 * through JsonConverter attributes. Filters can nest other filters through the Filters array and
 * carry their own AND/OR operator, and ListFilter replaces the string value with a list of
 * integers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace QuaveVan
{
    /// <summary>
    /// Reads booleans from JSON values that may arrive as text or numbers, such as "Y", "1" or "
    /// yes ", and writes them back as real JSON booleans.
    /// </summary>
    public class BoolConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool)value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes null for a bool? target and false for a plain bool.
            if (reader.Value == null)
            {
                return Nullable.GetUnderlyingType(objectType) != null ? null : (object)false;
            }

            // Lower-casing and trimming make the match ignore case and surrounding spaces, so a
            // JSON true whose value prints as True still matches "true".
            string val = reader.Value.ToString().ToLower().Trim();

            switch (val)
            {
                case "true":
                case "yes":
                case "y":
                case "1":
                    return true;

                case "false":
                case "no":
                case "n":
                case "0":
                    return false;
            }

            // Any other text, for example "maybe" or "2", falls back to false rather than raising
            // an error.
            return false;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }
    }

    /// <summary>
    /// Writes DateTime values in the universal sortable pattern yyyy-MM-dd HH:mm:ss with the
    /// trailing Z removed, and reads any non-empty text back with DateTime.Parse.
    /// </summary>
    public class DataConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The u format does not convert the value to UTC; it only appends Z. Removing the Z
            // therefore leaves the stored wall-clock value without any zone marker.
            writer.WriteValue(((DateTime)value).ToString("u").Replace("Z", ""));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Null or empty input yields null, which fits nullable DateTime targets. Parsing
            // follows the current culture and throws on text it cannot read.
            if (reader.Value != null && !string.IsNullOrEmpty(reader.Value.ToString()))
            {
                return DateTime.Parse(reader.Value.ToString());
            }
            else
            {
                return null;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime);
        }
    }

    /// <summary>
    /// Customer record exchanged as JSON. DataNascita, WebAttivo, RadiceSponsorizzazione and
    /// Incaricato go through the custom converters, so loosely typed incoming values still bind.
    /// </summary>
    public class Cliente : Base
    {
        public int IdCliente { get; set; }

        public int? WebId { get; set; }

        public string Nome { get; set; }

        public string Cognome { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string CleanPassword { get; set; }

        public string RagioneSociale { get; set; }

        public string ComuneNome { get; set; }

        public string ComuneEstero { get; set; }

        public int? IdComune { get; set; }

        public int? IdProvincia { get; set; }

        public int? IdRegione { get; set; }

        public int? IdNazione { get; set; }

        public string Indirizzo { get; set; }

        public string CAP { get; set; }

        public string Telefono { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }

        public string PIVA { get; set; }

        public string CF { get; set; }

        [JsonConverter(typeof(DataConverter))]
        public DateTime? DataNascita { get; set; }

        public int? IdSesso { get; set; }

        public string Email { get; set; }

        public int? IdGruppoAccessoWeb { get; set; }

        public decimal? Latitudine { get; set; }

        public decimal? Longitudine { get; set; }

        public decimal? Punti { get; set; }

        public string MobileDevices { get; set; }

        public string SitoWeb { get; set; }

        public string CodiceRichiestaCarta { get; set; }

        public string UltimoCodiceCarta { get; set; }

        public DateTime? DataUltimaModifica { get; set; }

        public DateTime? DataUltimoAccesso { get; set; }

        public string Immagine { get; set; }

        public string EmailPec { get; set; }

        public string CodiceDestinatario { get; set; }

        public string WebSendEmail { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool? WebAttivo { get; set; }

        public string WebBloccato { get; set; }

        public DateTime? WebDataRegistrazione { get; set; }

        public string CodiceSponsor { get; set; }

        public string CodiceSponsorAccesso { get; set; }

        public int? IdClienteSponsor { get; set; }

        public int? IdClientePosizione { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool RadiceSponsorizzazione { get; set; }

        public DateTime? DataAccessoSponsorizzazione { get; set; }

        [JsonConverter(typeof(BoolConverter))]
        public bool Incaricato { get; set; }
        
        public decimal RichiestaPagamentoWallet { get; set; }
        
        public decimal SogliaPagamentoWallet { get; set; }
        
        public decimal SaldoMonetaComplementare { get; set; }
        
        public bool IsEsercente { get; set; }

        public string FacebookId { get; set; }
        
        public string AppleId { get; set; }

        public Cliente()
        {

        }

        /// <summary>
        /// Copies first name, last name, email and the Facebook id from the social login user. A
        /// null user leaves every property at its default.
        /// </summary>
        public Cliente(Entity.FacebookUser user)
        {
            if (user != null)
            {
                Nome = user.first_name;
                Cognome = user.last_name;
                Email = user.email;
                FacebookId = user.id;
            }
        }
        /// <summary>
        /// Same mapping as the Facebook constructor, but the id is stored in AppleId.
        /// </summary>
        public Cliente(Entity.AppleUser user)
        {
            if (user != null)
            {
                Nome = user.first_name;
                Cognome = user.last_name;
                Email = user.email;
                AppleId = user.id;
            }
        }

        public string NomeNegozio { get; set; }

        /// <summary>
        /// Any serialization error is swallowed and turned into an empty string, so a failure shows
        /// up as "" rather than as an exception.
        /// </summary>
        public static string ClienteToJson(Cliente cliente)
        {
            try
            {
                return JsonConvert.SerializeObject(cliente);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Malformed JSON or any other deserialization error gives null instead of an exception.
        /// </summary>
        public static Cliente JsonToCliente(string jCliente)
        {
            try
            {
                return JsonConvert.DeserializeObject<Cliente>(jCliente);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class Nazione : Base
    {
        public string Nome { get; set; }
        
        public string CodiceISO { get; set; }  

        public string CaratteriPI { get; set; }
    }

    public class Regione : Base
    {
        public string Nome { get; set; }

        public string Codice { get; set; }

        public string IdNazione { get; set; }
    }

    /// <summary>
    /// One condition made of FieldName, Comparer and Value, with an Operator (AND by default) and a
    /// Negate flag. Filters can hold nested Filter objects, and NegateGroup and OperatorGroup are
    /// kept alongside them.
    /// </summary>
    public class Filter
    {
        public Filter[] Filters = null;
        public bool Negate = false;
        public bool NegateGroup = false;
        public string Operator = "AND";
        public string OperatorGroup = "";

        public Filter()
        {
        }

        public Filter(string fieldName, string comparer, string value, string operatore, bool negate = false)
        {
            FieldName = fieldName;
            Comparer = comparer;
            Value = value;
            Negate = negate;
            Operator = operatore;
        }

        /// <summary>
        /// Builds a condition marked OR. Value defaults to the empty string, not null.
        /// </summary>
        public static Filter InOr(string fieldName, string comparer, string value = "", bool negate = false)
        {
            return new Filter(fieldName, comparer, value, "OR", negate);
        }

        public static Filter InAnd(string fieldName, string comparer, string value = "", bool negate = false)
        {

            return new Filter(fieldName, comparer, value, "AND", negate);
        }

        public string FieldName { get; set; }

        public string Comparer { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Two filters are equal when FieldName, Value and Operator match; Comparer, Negate and
        /// nested Filters are not compared. Any object that is not a Filter falls back to reference
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Filter filtro)
            {
                return filtro.FieldName == this.FieldName && filtro.Value == this.Value && filtro.Operator == this.Operator;
            }
            else
            {
                return base.Equals(obj);
            }
        }
    }

    /// <summary>
    /// Variant of Filter whose Value is a list of integers.
    /// </summary>
    public class ListFilter : Filter
    {
        public ListFilter()
            : base()
        {

        }

        /// <summary>
        /// The base Value is passed as null and the new list-typed Value hides it, so code reading
        /// the object as a Filter sees a null Value. As a result, Filter.Equals does not look at
        /// the list contents.
        /// </summary>
        public ListFilter(string fieldName, string comparer, List<int> value, string operatore, bool negate = false)
            : base(fieldName, comparer, null, operatore, negate)
        {
            Value = value;
        }

        public static ListFilter InOr(string fieldName, string comparer, List<int> value = null, bool negate = false)
        {
            return new ListFilter(fieldName, comparer, value, "OR", negate);
        }

        public static ListFilter InAnd(string fieldName, string comparer, List<int> value = null, bool negate = false)
        {

            return new ListFilter(fieldName, comparer, value, "AND", negate);
        }

        public new List<int> Value { get; set; }



    }

    public class Provincia : Base
    {

        public string Nome { get; set; }

        public string Area { get; set; }

        public string Codice { get; set; }

        public string Sigla { get; set; }

        public string IdRegione { get; set; }
    }

    public class Comune : Base
    {

        public string IdProvincia { get; set; }

        public string Codice { get; set; }

        public string Nome { get; set; }

        public string ProvinciaSigla { get; set; }

        public string CAP { get; set; }

        public string CIRC { get; set; }

        public string Prefisso { get; set; }

        public string INPS { get; set; }

        public string ISTAT { get; set; }

        public string Latitudine { get; set; }

        public string Longitudine { get; set; }
    }

    public class BaseModelUpdates<T> 
    {
        public string DBCode { get; set; }

        public List<BaseModel<T>> Data { get; set; }
    }

    public class NoModel
    {
        public bool WebAttivo { get; set; }
    }

    /// <summary>
    /// Common base for the stored models. IdRef is the SQLite primary key and is separate from the
    /// nullable Id and from DBCode.
    /// </summary>
    public class Base
    {
        public int? Id { get; set; }

        public string DBCode { get; set; }
        [SQLite.PrimaryKey]
        public int IdRef { get; set; }

        public DateTime? CreationDate { get; set; }
    }

    public class Caratteristica
    {
        public string _Nome { get; set; }
        public string Valore { get; set; }
    }

    public class Photo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Purchase line linking a customer, a merchant and an article. It records the quantity, the
    /// prices, the points and the credit, wallet and complementary currency amounts.
    /// </summary>
    public class NetworkClienteAcquisto : Base
    {
        public DateTime Data { get; set; }

        public int? IdCausale { get; set; }

        public int? IdCliente { get; set; }

        public int? IdEsercente { get; set; }

        public int? IdArticolo { get; set; }

        public int? IdPeriodoAcquisto { get; set; }
                
        public decimal Quantita { get; set; }
        
        public decimal PrezzoUnitario { get; set; }
        
        public decimal PrezzoUnitarioArticolo { get; set; }
        
        public decimal Punti { get; set; }
        
        public decimal PuntiVolume { get; set; }
        
        public decimal MonetaComplementare { get; set; }
        
        public decimal MonetaComplementareAccreditata { get; set; }
        
        public decimal CreditiCaricati { get; set; }
        
        public decimal CreditiUsati { get; set; }
        
        public decimal WalletCaricati { get; set; }
        
        public decimal WalletUsati { get; set; }
    }
}
