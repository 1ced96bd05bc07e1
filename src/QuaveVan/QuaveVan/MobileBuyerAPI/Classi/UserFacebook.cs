/*
 * Builds a FacebookUser from an object dictionary whose values may be nested dictionaries, keeping
 * every text property non-null. Each getter maps a null backing field to "". The factory reads six
 * keys, each in its own try block, turning values into strings with ToString. The picture URL
 * comes from three levels of nesting, picture then data then url, and any break in that chain
 * leaves it "". An outer catch returns an empty user for anything the inner blocks miss.
 */
using System;
using System.Collections.Generic;

namespace QuaveVan.Entity
{
    public class FacebookUser
    {
        private String _firstName;
        public String first_name { get { return _firstName ?? ""; } set { _firstName = value; } }

        private String _lastName;
        public String last_name { get { return _lastName ?? ""; } set { _lastName = value; } }

        private String _id;
        public String id { get { return _id ?? ""; } set { _id = value; } }

        private String _email;
        public String email { get { return _email ?? ""; } set { _email = value; } }

        private String _location;
        public String location { get { return _location ?? ""; } set { _location = value; } }

        private String _picture;
        public String picture { get { return _picture ?? ""; } set { _picture = value; } }

        /// <summary>
        /// For example, {"id": 42, "picture": {"data": {"url": "u"}}} gives id "42" through
        /// ToString and picture "u". All other properties are "" because their keys are missing.
        /// </summary>
        public static FacebookUser GetFacebookUser(IDictionary<string, object> result)
        {
            try
            {
                String first_name = "", last_name = "", id = "", email = "", location = "", picture = "";

                // The null-conditional ToString plus ?? "" covers a key that is present but holds
                // null.
                try { first_name = result["first_name"]?.ToString() ?? ""; } catch (Exception) { }
                try { last_name = result["last_name"]?.ToString() ?? ""; } catch (Exception) { }
                try { id = result["id"]?.ToString() ?? ""; } catch (Exception) { }
                try { email = result["email"]?.ToString() ?? ""; } catch (Exception) { }
                try { location = result["location"]?.ToString() ?? ""; } catch (Exception) { }
                // If "picture" or "data" is not a dictionary, the as cast yields null and the next
                // indexer throws NullReferenceException. A missing key throws
                // KeyNotFoundException. Either one is caught here and leaves picture as "".
                try { picture = (((result["picture"] as IDictionary<string, object>)["data"]) as IDictionary<string, object>)["url"]?.ToString() ?? ""; } catch (Exception) { }

                return new FacebookUser()
                {
                    first_name = first_name,
                    last_name = last_name,
                    id = id,
                    email = email,
                    location = location,
                    picture = picture,
                };
            }
            catch (Exception)
            {
                // Reached only for failures outside the per-key blocks; every property reads as
                // "".
                return (new FacebookUser());
            }
        }
    }
}
