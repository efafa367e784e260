using System.Net.Http;
using System.Threading.Tasks;

namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Sends license data to a licensing server. Each call returns a license of the same type,
    /// which carries the result or any errors.
    /// </summary>
    public interface ILicenseService
    {
        

        /// <summary>
        /// Activates the given license asynchronously. 
        /// </summary>
        /// <typeparam name="T">The type of licenses to activate.</typeparam>
        /// <param name="data">The product data to use in conjunction with activation to pass to the server.</param>
        /// <param name="deactivateRegNum">Activated device registration number to deactivate.</param>
        /// <returns>The result of activation containing any issues or an active license.</returns>
        Task<T> Activate<T>(T data, string deactivateRegNum = null) where T : ILicense;

        /// <summary>
        /// Deactivates the given license asynchronously. 
        /// </summary>
        /// <typeparam name="T">The type of licenses to deactivate.</typeparam>
        /// <param name="data">The product data to use in conjunction with deactivation to pass to the server.</param>
        /// <returns>The result of deactivation containing any issues or a license.</returns>
        Task<T> Deactivate<T>(T data) where T : ILicense;

        /// <summary>
        /// Registers the given license asynchronously. 
        /// </summary>
        /// <typeparam name="T">The type of licenses to register.</typeparam>
        /// <param name="data">Product data to attempt registration against.</param>
        /// <returns>The result of registration.</returns>
        Task<T> Register<T>(T data) where T : RegistrationData;

        /// <summary>
        /// Validates the given license asyncronously. 
        /// </summary>
        /// <typeparam name="T">The type of license to validate.</typeparam>
        /// <param name="data">the license data to validate.</param>
        /// <returns>The result of license validation containing any issues or an active license.</returns>
        Task<T> Validate<T>(T data) where T : ILicense;
    }
}
