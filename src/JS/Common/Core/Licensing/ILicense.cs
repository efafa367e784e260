using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Represents the base interface to be inherited from for each license type.
    /// </summary>
    public interface ILicense
    {
        /// <summary>
        /// Gets or sets the number of times this software has been activated for this product version.
        /// </summary>
        [JsonProperty("activated", NullValueHandling = NullValueHandling.Ignore)]
        int ActivationCount { get; set; }

        /// <summary>
        /// Gets or sets any applied attributes that denote additional settings and/or features.
        /// </summary>
        [JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
        Dictionary<string, LicenseAttribute> Attributes { get; set; }

        /// <summary>
        /// Gets or sets registered devices that have been activated for this license.
        /// </summary>
        [JsonProperty("machines", NullValueHandling = NullValueHandling.Ignore)]
        List<LicenseDevice> Devices { get; set; }

        /// <summary>
        /// Gets or sets a collection of errors resulting in failure or issuance when attempting to verify, register, or validate. 
        /// </summary>
        [JsonProperty("error", NullValueHandling = NullValueHandling.Ignore)]
        Dictionary<string, string> Errors { get; set; }

        /// <summary>
        /// Gets or sets the expiration date for this license.
        /// </summary>
        [JsonProperty("expirationdate", NullValueHandling = NullValueHandling.Ignore)]
        DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user has completed the product registration process.
        /// </summary>
        [JsonProperty("registered", NullValueHandling = NullValueHandling.Ignore)]
        bool Registered { get; set; }

        /// <summary>
        /// Gets or sets the product registration number supplied by the customer.
        /// </summary>
        [JsonProperty("regnum", NullValueHandling = NullValueHandling.Ignore)]
        string RegistrationNumber { get; set; }

        /// <summary>
        /// Gets or sets the software key provided by the vendor for the given product.
        /// </summary>
        [JsonProperty("softwarekey", NullValueHandling = NullValueHandling.Ignore)]
        string SoftwareKey { get; set; }

        /// <summary>
        /// Gets or sets the unlock code provided by the vendor for the given device's registration number and software key. 
        /// </summary>
        [JsonProperty("unlockcode", NullValueHandling = NullValueHandling.Ignore)]
        string UnlockCode { get; set; }
    }
}
