/*
 * Builds an AppleUser from a string dictionary and keeps every text property non-null. Each getter
 * turns a null backing field into "". The factory reads id, first_name, last_name and email, each
 * in its own try block, so one missing key does not affect the others. Location and picture are
 * never read here and stay "". If all reads fail, the outer catch still returns an empty user.
 */
using System;
using System.Collections.Generic;


namespace QuaveVan.Entity
{
    public class AppleUser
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
        /// For a dictionary with only "id" set to "a1", the three other inner reads throw
        /// KeyNotFoundException and are swallowed, giving id "a1" and "" for the rest. A null
        /// dictionary makes every inner read throw, so the result is all blanks.
        /// </summary>
        public static AppleUser GetAppleUser(Dictionary<string, string> result)
        {
            try
            {
                String first_name = "", last_name = "", id = "", email = "";

                // Its own try block, so a missing key leaves the "" default without skipping the
                // later reads.
                try { id = result["id"] ?? ""; } catch (Exception) { }


                try { first_name = result["first_name"] ?? ""; } catch (Exception) { }
                try { last_name = result["last_name"] ?? ""; } catch (Exception) { }
                try { email = result["email"] ?? ""; } catch (Exception) { }

                // The property setters store these values, and the getters map any null back to
                // "".
                return new AppleUser()
                {
                    first_name = first_name,
                    last_name = last_name,
                    id = id,
                    email = email,
                };
            }
            catch (Exception)
            {
                // Fallback for failures outside the inner blocks: a user whose properties all read
                // as "".
                return (new AppleUser());
            }
        }
    }
}
