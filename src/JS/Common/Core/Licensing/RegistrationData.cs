/*
 * Carries registration form data to and from the license server, with Json.NET property names
 * defining the field names. Null values are skipped when reading or writing JSON, so unset string
 * fields are left out of the serialized form.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JS.Common.Core.Licensing
{
    public class RegistrationData
    {
        [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
        public string City { get; set; }

        [JsonProperty("company", NullValueHandling = NullValueHandling.Ignore)]
        public string Company { get; set; }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }

        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty("email_confirm", NullValueHandling = NullValueHandling.Ignore)]
        public string EmailConfirm { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so code can add error entries without a null check; a
        /// null "error" in a reply is ignored and leaves this dictionary in place.
        /// </summary>
        [JsonProperty("error", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Errors { get; set; } = new Dictionary<string, string>();

        [JsonProperty("firstname", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        /// <summary>
        /// A bool is never null, so it is always serialized; GetPostVariables still maps it to null
        /// because it is not a string.
        /// </summary>
        [JsonProperty("registered", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsRegistered { get; set; }

        [JsonProperty("lastname", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        [JsonProperty("postalcode", NullValueHandling = NullValueHandling.Ignore)]
        public string PostalCode { get; set; }

        [JsonProperty("softwarekey", NullValueHandling = NullValueHandling.Ignore)]
        public string SoftwareKey { get; set; }

        [JsonProperty("state", NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }
    }
}
