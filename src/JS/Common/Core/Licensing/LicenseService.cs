/*
 * Talks to the license server by posting form-encoded fields to fixed endpoint paths and
 * deserializing the JSON reply into the caller's type. Activate, Deactivate, Register and Validate
 * all route through SendPostRequest and convert the service and network failures they catch into
 * error entries on the object they were given. Each of those failures also adds "device_offline",
 * which LicenseManager uses to fall back to its local license. Endpoint paths and request building
 * are virtual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JS.Common.Logging;
using Newtonsoft.Json;

namespace JS.Common.Core.Licensing
{
    public class LicenseService : ILicenseService
    {
        public LicenseService(string licenseUrl, ILogger logger)
        {
            Logger = logger;
            LicenseServerUrl = licenseUrl;
        }

        /// <summary>
        /// Paths start with "/", so when combined with the base address they replace any path the
        /// base URL already has.
        /// </summary>
        protected virtual string ActivateEndpoint => "/activate";

        protected virtual string DeactivateEndpoint => "/deactivate";
        public string LicenseServerUrl { get; set; }

        public ILogger Logger { get; }

        protected virtual string RegisterEndpoint => "/register";

        protected virtual string ValidateEndpoint => "/validate";

        public async Task<T> Activate<T>(T data, string deactivateRegNum = null)
            where T : ILicense
        {
            // Only the key and registration number are sent; other license fields stay local.
            var postVariables = new Dictionary<string, string>
            {
                {"softwarekey", data.SoftwareKey},
                {"regnum", data.RegistrationNumber}
            };
            // The optional field is posted only when a registration number to release is given.
            if (deactivateRegNum != null)
            {
                postVariables.Add("deactivate_regnum", deactivateRegNum);
            }
            try
            {
                // On success the caller's object is replaced by the server's reply; a JSON null
                // reply yields null, which LicenseManager handles.
                data = await SendPostRequest<T>(postVariables, ActivateEndpoint);
            }
            catch (LicenseServiceException)
            {
                // On failure the original object is returned with errors added. A timeout raises
                // TaskCanceledException, which this method lets through to the caller.
                data.Errors.Add("service_error", null);
                data.Errors.Add("device_offline", null);
            }
            catch (HttpRequestException)
            {
                data.Errors.Add("network_error", null);
                data.Errors.Add("device_offline", null);
            }
            return data;
        }

        public async Task<T> Deactivate<T>(T data)
            where T : ILicense
        {
            var postVariables = new Dictionary<string, string>
            {
                {"softwarekey", data.SoftwareKey},
                {"regnum", data.RegistrationNumber}
            };
            try
            {
                data = await SendPostRequest<T>(postVariables, DeactivateEndpoint);
            }
            catch (LicenseServiceException)
            {
                data.Errors.Add("service_error", null);
                data.Errors.Add("device_offline", null);
            }
            catch (HttpRequestException)
            {
                data.Errors.Add("network_error", null);
                data.Errors.Add("device_offline", null);
            }
            return data;
        }

        protected virtual IEnumerable<KeyValuePair<string, string>> GetPostVariables<T>(T data)
        {
            // Round-trips through JSON to get a flat map keyed by the JsonProperty names. Any
            // value that is not a JSON string, such as the boolean "registered" or the nested
            // "error" object, becomes null through the `as string` cast.
            var serializedData = JsonConvert.SerializeObject(data);
            var parsed = JsonConvert.DeserializeObject<Dictionary<string, object>>(serializedData);
            return parsed.ToDictionary(p => p.Key, p => p.Value as string);
        }

        public async Task<T> Register<T>(T data) where T : RegistrationData
        {
            var variables = GetPostVariables(data);
            try
            {
                data = await SendPostRequest<T>(variables, RegisterEndpoint);
            }
            catch (LicenseServiceException)
            {
                data.Errors.Add("service_error", null);
                data.Errors.Add("device_offline", null);
            }
            catch (HttpRequestException)
            {
                data.Errors.Add("network_error", null);
                data.Errors.Add("device_offline", null);
            }
            return data;
        }

        /// <summary>
        ///     Sends a post request to the license server at LicenseServerUrl
        /// </summary>
        /// <returns>The result.</returns>
        /// <param name="postVariables">Post variables.</param>
        /// <param name="endpoint">Endpoint.</param>
        protected virtual async Task<T> SendPostRequest<T>(IEnumerable<KeyValuePair<string, string>> postVariables, string endpoint)
        {
            // Thrown before the try block, so callers that catch only LicenseServiceException and
            // HttpRequestException let it propagate.
            if (string.IsNullOrWhiteSpace(LicenseServerUrl))
            {
                throw new ArgumentNullException(nameof(LicenseServerUrl), "License server URL must be set");
            }

            Logger.Debug($"Posting license server {endpoint} request");
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(LicenseServerUrl);
                    // Each request uses its own client with a five-second timeout.
                    client.Timeout = new TimeSpan(0, 0, 5);
                    var content = new FormUrlEncodedContent(postVariables);
                    var response = await client.PostAsync(endpoint, content);
                    // A non-success status throws HttpRequestException, which is logged below and
                    // reported by callers as "network_error".
                    response.EnsureSuccessStatusCode();

                    // License server responses contain header/footer content on occasion for the themed response page.
                    // We just strip the footer div out for now as it's pretty static.
                    var responseStr = await response.Content.ReadAsStringAsync();

                    try
                    {
                        if (responseStr.Contains("</div>"))
                        {
                            // Keeps only the text from the last closing div onward and strips the
                            // tag. Example: "<div>x</div>{...}" becomes "{...}".
                            responseStr = responseStr.Substring(responseStr.LastIndexOf("</div>", StringComparison.Ordinal)).Replace("</div>", string.Empty);
                        }

                        var result = JsonConvert.DeserializeObject<T>(responseStr);
                        return result;
                    }
                    catch (Exception serializationEx)
                    {
                        Logger.Error(serializationEx.Message, serializationEx);
                        Logger.Warn($"Failed to parse response: {responseStr}");
                        // Any parse failure becomes InvalidResponse carrying the raw body, which
                        // callers record as "service_error".
                        throw new LicenseServiceException(LicenseServiceException.StatusCodes.InvalidResponse, responseStr);
                    }
                }
            }
            catch (HttpRequestException)
            {
                Logger.Warn("License Server unreachable");
                throw;
            }
        }

        public async Task<T> Validate<T>(T data) where T : ILicense
        {
            var postVariables = new Dictionary<string, string>
            {
                {"softwarekey", data.SoftwareKey},
                {"regnum", data.RegistrationNumber}
            };
            try
            {
                data = await SendPostRequest<T>(postVariables, ValidateEndpoint);
            }
            catch (LicenseServiceException)
            {
                data.Errors.Add("service_error", null);
                data.Errors.Add("device_offline", null);
            }
            catch (HttpRequestException)
            {
                data.Errors.Add("network_error", null);
                data.Errors.Add("device_offline", null);
            }
            catch (TaskCanceledException)
            {
                data.Errors.Add("network_error", null);
                data.Errors.Add("device_offline", null);
            }
            return data;
        }
    }
}
