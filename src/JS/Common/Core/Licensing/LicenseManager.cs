/*
 * Runs the license lifecycle: it builds license objects stamped with this machine's registration
 * number, sends them to the license service to activate, validate or deactivate, and persists the
 * outcome through the license provider. Each operation checks the returned license for expiry,
 * unlock code and error entries, and it saves the license and sets IsValid, IsRegistered and
 * IsLoaded only when no errors remain. Validate takes the license from memory, then the store,
 * then a blank one, re-activates offline licenses first, and accepts the local copy when the
 * service reports the device as offline. LicenseLoaded fires when IsLoaded turns true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JS.Common.Logging;

namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// The new() constraint lets CreateNewLicense build an empty license of the concrete type.
    /// </summary>
    public class LicenseManager<T> : ILicenseManager<T> where T : class, ILicense, new()
    {
        protected const string OfflineAttributeName = "offline";
        private bool _isLoaded;

        public event EventHandler LicenseLoaded;

        public LicenseManager(ILicenseService licenseService, ILicenseProvider<T> licenseProvider, IRegistrationProvider registrationProvider, ILogger logger)
        {
            LicenseService = licenseService ?? throw new ArgumentNullException(nameof(licenseService));
            LicenseProvider = licenseProvider ?? throw new ArgumentNullException(nameof(licenseProvider));
            RegistrationProvider = registrationProvider ?? throw new ArgumentNullException(nameof(registrationProvider));
            // The logger is not null-checked, although every activate, deactivate and validate
            // call writes to it.
            Logger = logger;
        }

        /// <summary>
        /// Reads through to the current License, so it needs License to be set.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Errors => License.Errors;

        public string GetRegistrationNumber => RegistrationProvider.GetRegistrationNumber();

        public bool IsLoaded
        {
            get => _isLoaded;
            protected set
            {
                // The event fires only on a change from false to true; setting true again, or
                // setting false, raises nothing.
                var eventRaiseChange = _isLoaded != value;
                _isLoaded = value;
                if (eventRaiseChange && value) LicenseLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True only when the current license's attribute dictionary has the "offline" key; a null
        /// license or dictionary gives false.
        /// </summary>
        public bool IsOfflineActivation => License?.Attributes?.ContainsKey(OfflineAttributeName) ?? false;

        public bool IsRegistered { get; protected set; }
        public bool IsValid { get; protected set; }

        public T License { get; protected set; }

        protected ILicenseProvider<T> LicenseProvider { get; set; }

        protected ILicenseService LicenseService { get; set; }

        public ILogger Logger { get; }

        public IRegistrationProvider RegistrationProvider { get; set; }

        /// <summary>
        /// The service result replaces License before any checks run. If checks fail, License holds
        /// the failed license while IsValid, IsRegistered and IsLoaded keep their previous values.
        /// </summary>
        public async Task<T> Activate(string softwareKey, string deactivateRegNum = null)
        {
            var newLicense = CreateNewLicense(softwareKey);
            newLicense = EnforceRegistrationNumber(newLicense);
            Logger.Debug("Activating license key");
            License = await LicenseService.Activate(newLicense, deactivateRegNum);
            if (License == null)
            {
                // A null service result falls back to the locally built license, marked with
                // "unknown_error".
                License = newLicense;
                License.Errors.Add("unknown_error", null);
            }

            // Stamps the server's copy with this machine's number again, overwriting whatever the
            // server returned.
            License = EnforceRegistrationNumber(License);

            // Check if License Expired
            var expirationDate = License.ExpirationDate;
            // A null expiration date means no expiry; the lifted comparison also yields false for
            // null.
            if (expirationDate != null && expirationDate < DateTime.Today)
            {
                License.Errors.Add("License_expired", null);
            }

            // Validate Unlock Code
            if (!RegistrationProvider.IsUnlockCodeValid(License))
            {
                License.Errors.Add("unlockcode_invalid", null);
            }

            if (String.IsNullOrEmpty(License.SoftwareKey))
            {
                License.Errors.Add("softwarekey_required", null);
            }

            if ((License.Errors != null) && License.Errors.Any())
            {
                return License;
            }

            // Only an error-free license is persisted. IsLoaded is set last, so LicenseLoaded
            // handlers already see the new IsValid and IsRegistered.
            LicenseProvider.SaveLicense(License);
            IsValid = true;
            IsRegistered = License.Registered;
            IsLoaded = true;
            return License;
        }

        public void ActivateOffline(string softwareKey, string unlockCode)
        {
            // An existing license with both a key and an unlock code is kept and only its unlock
            // code replaced; the softwareKey argument is used only when a new license is built.
            if ((License == null) || string.IsNullOrWhiteSpace(License.SoftwareKey) || string.IsNullOrWhiteSpace(License.UnlockCode))
            {
                License = CreateNewLicense(softwareKey, unlockCode);
                // Marks the freshly built license as offline, which makes a later Validate call
                // Activate on it first.
                SetOfflineAttribute();
            }
            else License.UnlockCode = unlockCode;

            // By this point License has already been replaced or updated, so an invalid code
            // leaves the unsaved license in memory.
            if (!RegistrationProvider.IsUnlockCodeValid(License)) throw new InvalidOperationException("Unlock code is invalid. Cannot activate.");

            LicenseProvider.SaveLicense(License);
            IsValid = true;
            IsRegistered = License.Registered;
            IsLoaded = true;
        }

        public async Task<T> Deactivate(string softwareKey = null)
        {
            // With no key passed, the current license's key is used; if there is no license
            // either, the key is null.
            var newLicense = CreateNewLicense(softwareKey ?? License?.SoftwareKey);
            newLicense = EnforceRegistrationNumber(newLicense);
            Logger.Debug("Deactivating license key");
            var license = await LicenseService.Deactivate(newLicense);
            if (license == null)
            {
                license = newLicense;
                license.Errors.Add("unknown_error", null);
            }

            // On failure the service's error license is returned and neither License nor the flags
            // change.
            if ((license.Errors != null) && license.Errors.Any())
            {
                return license;
            }

            // Success clears IsValid and IsRegistered but leaves License and IsLoaded as they
            // were.
            LicenseProvider.DeleteStoredLicense();
            IsValid = false;
            IsRegistered = false;
            return license;
        }

        protected virtual T CreateNewLicense(string softwareKey = null, string unlockCode = null)
        {
            // The registration number is read from the registration provider on every call.
            return new T
            {
                RegistrationNumber = GetRegistrationNumber,
                SoftwareKey = softwareKey,
                UnlockCode = unlockCode
            };
        }

        /// <summary>
        /// Mutates and returns the same instance. Example: a license carrying "A" on a machine
        /// whose number is "B" logs a warning and becomes "B"; a null or empty number is
        /// overwritten silently.
        /// </summary>
        private T EnforceRegistrationNumber(T license)
        {
            var regNum = RegistrationProvider.GetRegistrationNumber();
            if (license.RegistrationNumber != regNum && !string.IsNullOrEmpty(license.RegistrationNumber))
            {
                Logger.Warn($"License registration number '{license.RegistrationNumber}' does not match the current machine registration number: {regNum}");
            }
            license.RegistrationNumber = regNum;
            return license;
        }

        public LicenseAttribute GetAttribute(string attributeName)
        {
            // Missing attributes and an unvalidated license both give null.
            if (!HasAttribute(attributeName))
                return null;
            return License.Attributes[attributeName];
        }

        public LicenseAttribute[] GetAttributes()
        {
            // Attributes are exposed only while the license is marked valid.
            if (License == null || !IsValid)
                return new LicenseAttribute[] { };
            return License.Attributes.Values.ToArray();
        }

        public bool HasAttribute(string attributeName)
        {
            if (License == null || !IsValid)
                return false;
            return License.Attributes?.ContainsKey(attributeName) ?? false;
        }

        /// <summary>
        /// The service records failures in info.Errors rather than throwing for network and service
        /// faults.
        /// </summary>
        public async Task<TReg> Register<TReg>(TReg info) where TReg : RegistrationData
        {
            if (info == null) throw new ArgumentNullException(nameof(info));
            info = await LicenseService.Register(info);
            // A successful registration sets both the license and the manager flag; a failed one
            // never clears them. This path needs License to be set.
            if (info.IsRegistered)
            {
                IsRegistered = License.Registered = info.IsRegistered;
            }
            return info;
        }

        public void SetOfflineAttribute()
        {
            // Replaces the whole attribute dictionary, so any other attributes on the license are
            // dropped. License must not be null.
            License.Attributes = new System.Collections.Generic.Dictionary<string, LicenseAttribute>
            {
                {
                    OfflineAttributeName,
                    new LicenseAttribute
                    {
                        Active = true,
                        Description = "License activated offline",
                        ExpirationDate = null
                    }
                }
            };
        }

        public async Task<T> Validate()
        {
            // Source order: the license in memory, then the stored license, then a blank license
            // carrying only the registration number.
            T license = License ?? LicenseProvider.GetStoredLicense() ?? CreateNewLicense();
            var defaultLicense = license;

            // An offline-activated license is re-activated online first. Activate replaces
            // License, but the checks below still use the license picked before this call.
            if (defaultLicense?.Attributes?.ContainsKey("offline") == true)
            {
                await Activate(defaultLicense.SoftwareKey);
            }

            // Cleared before the service call, so every failing path below leaves the license
            // invalid.
            IsValid = false;

            defaultLicense = EnforceRegistrationNumber(defaultLicense);

            Logger.Debug($"Validating license for reg num: {defaultLicense.RegistrationNumber}");

            try
            {
                // The service returns the input object with error entries when the network or
                // server fails; other exceptions are caught below.
                license = await LicenseService.Validate(defaultLicense);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                // An unexpected exception yields a fresh license that keeps the local key and
                // unlock code and carries the exception message under "unknown_error".
                license = CreateNewLicense(defaultLicense.SoftwareKey, defaultLicense.UnlockCode);
                license.Errors = new System.Collections.Generic.Dictionary<string, string> {{"unknown_error", ex.Message}};
            }

            // The server's expiration date takes precedence; the local one is consulted only when
            // the server gives none. Example: server null, local date yesterday, gives expired.
            var expired = false;
            if (license.ExpirationDate != null)
            {
                if (license.ExpirationDate < DateTime.Today)
                {
                    expired = true;
                }
            }
            else
            {
                if (defaultLicense.ExpirationDate != null)
                {
                    if (defaultLicense.ExpirationDate < DateTime.Today)
                    {
                        expired = true;
                    }
                }
            }

            // Grace path: a license that is not expired, holds a valid unlock code locally, and
            // comes back with "device_offline" is accepted as is, without being saved again.
            if ((license.Errors.Count > 0) && !expired)
            {
                Logger.Warn("License validation contained errors and is not expired");
                if (RegistrationProvider.IsUnlockCodeValid(defaultLicense))
                {
                    if (license.Errors.ContainsKey("device_offline"))
                    {
                        Logger.Warn("Local license is valid, assuming slow network.");
                        License = defaultLicense;
                        IsValid = true;
                        IsRegistered = License.Registered;
                        IsLoaded = true;
                        return defaultLicense;
                    }
                }
            }

            License = license;

            if (License == null)
            {
                License = defaultLicense;
                License.Errors.Add("unknown_error", null);
            }

            // Stamps the machine's number before the final checks.
            License = EnforceRegistrationNumber(License);

            // A null expiration date makes this comparison false, so a license without a date
            // never gets "license_expired".
            if (License.ExpirationDate < DateTime.Today)
            {
                License.Errors.Add("license_expired", null);
                IsValid = false;
                Logger.Error($"License expired {License.ExpirationDate:g}");
            }
            if (!RegistrationProvider.IsUnlockCodeValid(License))
            {
                License.Errors.Add("unlockcode_invalid", null);
                Logger.Error("Unlock code is invalid for license key");
            }

            // Failure returns without saving; IsValid stays false from above.
            if ((License.Errors != null) && License.Errors.Any())
            {
                Logger.Warn("License failed to validate");
                foreach (var err in License.Errors)
                {
                    Logger.Warn($"License Error: {err.Key} {err.Value}");
                }
                return License;
            }

            Logger.Debug("License validated successfully");
            // Only a fully validated license is persisted before the flags are set.
            LicenseProvider.SaveLicense(License);
            IsValid = true;
            IsRegistered = License.Registered;
            IsLoaded = true;
            return License;
        }
    }
}
