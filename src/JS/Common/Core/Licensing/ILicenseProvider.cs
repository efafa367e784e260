namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Represents an entity that is capable of storing licenses locally.
    /// </summary>
    /// <typeparam name="T">The type of license to store or retrieve/</typeparam>
    public interface ILicenseProvider<T> where T : ILicense
    {
        /// <summary>
        /// Removes the locally stored license.
        /// </summary>
        void DeleteStoredLicense();

        /// <summary>
        /// Reads the locally stored license.
        /// </summary>
        T GetStoredLicense();

        /// <summary>
        /// Saves the license.
        /// </summary>
        /// <param name="license">The license to store.</param>
        void SaveLicense(T license);
    }
}
