using Newtonsoft.Json;

namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Represents a device that has been activated for a license.
    /// </summary>
    public class LicenseDevice
    {
        /// <summary>
        /// Gets or sets the device's registration number, the value to pass to Activate's deactivateRegNum.
        /// </summary>
        [JsonProperty("regnum", NullValueHandling = NullValueHandling.Ignore)]
        public string RegistrationNumber { get; set; }
    }
}
