namespace JS.Common.Core.Configurations
{
    /// <summary>
    /// Represents a setting store used to retrieve in memory settings.
    /// </summary>
    public interface ISettingStore
    {
        /// <summary>
        /// Retrieves the string representation the given setting.
        /// </summary>
        /// <param name="setting">The setting's key.</param>
        /// <returns>The string representation of the value of the retrieved setting.</returns>
        string Get(string setting);

        /// <summary>
        /// Retreives the value of the given setting.
        /// </summary>
        /// <typeparam name="T">The type of the requested return value.</typeparam>
        /// <param name="setting">The setting's key.</param>
        /// <returns>The value of the requested type.</returns>
        T Get<T>(string setting);

        /// <summary>
        /// Saves the given setting with the provided string value.
        /// </summary>
        /// <param name="setting">The setting key.</param>
        /// <param name="value">The string representation of the value to store.</param>
        void Save(string setting, string value);

        /// <param name="setting">The setting key.</param>
        /// <param name="value">The value to store.</param>
        void Save(string setting, object value);
    }
}
