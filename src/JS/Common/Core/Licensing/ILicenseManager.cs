using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Represents an entity that manages licensing for a product while accounting for both offline and registered activation.
    /// </summary>
    /// <typeparam name="T">The type implementation of ILicense defining attributes, properties, and devices.</typeparam>
    public interface ILicenseManager<T> where T : ILicense
    {
        /// <summary>
        /// Occured when a license has been loaded containing attributes information.
        /// </summary>
        event EventHandler LicenseLoaded;

        /// <summary>
        /// Gets a dictionary containing any errors that have occurred.
        /// </summary>
        Dictionary<string, string> Errors { get; }

        /// <summary>
        /// Gets the product registration number provided by the vendor.
        /// </summary>
        string GetRegistrationNumber { get; }

        /// <summary>
        /// Gets a value indicating whether a license has been loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Gets a value indicating whether the user has chosen to activate offline. 
        /// </summary>
        bool IsOfflineActivation { get; }

        /// <summary>
        /// Gets a value indicating whether the software has been registered. 
        /// </summary>
        bool IsRegistered { get; }

        /// <summary>
        /// Gets a value indicating whether the software is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the product license.
        /// </summary>
        T License { get; }

        /// <summary>
        /// Activates the license asynchronously.
        /// </summary>
        /// <param name="softwareKey">Vendor provided base key for the given product.</param>
        /// <param name="deactivateRegNum">Activated device registration number to deactivate.</param>
        /// <returns>The same license but for activated devices.</returns>
        Task<T> Activate(string softwareKey, string deactivateRegNum = null);

        /// <summary>
        /// Activates the license offline. 
        /// </summary>
        /// <param name="softwareKey">Vendor provided base key for the given product.</param>
        /// <param name="unlockCode">Unlock code value provided by the vendor that is passes checksum and GenKey600 algorithm against the given registration number.</param>
        void ActivateOffline(string softwareKey, string unlockCode);

        /// <summary>
        /// Deactivates the license asynchronously. 
        /// </summary>
        /// <param name="softwareKey">Vendor provided base key for the given product. If not supplied, the existing software key from the license will be used if loaded.</param>
        /// <returns>The same license but for deactivated devices.</returns>
        Task<T> Deactivate(string softwareKey = null);

        /// <summary>
        /// Gets the value of the given attribute the the issued license.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to return.</param>
        /// <returns>Returns a license attribute if found, null otherwise.</returns>
        LicenseAttribute GetAttribute(string attributeName);

        /// <summary>
        /// Gets all attributes on the issued license.
        /// </summary>
        /// <returns>Returns a list of all attributes on the license.</returns>
        LicenseAttribute[] GetAttributes();

        /// <summary>
        /// Determines whether an attribute is one the issued license.
        /// </summary>
        /// <param name="attribute">The attribute to search for.</param>
        /// <returns>Return whether the attribute is found on the issued license.</returns>
        bool HasAttribute(string attribute);

        /// <summary>
        /// Registers the product with the vendor asynchronously.
        /// </summary>
        /// <typeparam name="TIn">Defines the type of input for the registration form. NOTE: This is type dependent on the type of license.</typeparam>
        /// <param name="registrationData">Registration information provided by the customer.</param>
        /// <returns>A success indicator showing whether the registration was successfully processed.</returns>
        Task<TIn> Register<TIn>(TIn registrationData) where TIn : RegistrationData;

        /// <summary>
        /// Validates the software license asyncronously.
        /// </summary>
        /// <returns>The same license object but with updated information from the validation.</returns>
        Task<T> Validate();
    }
}
