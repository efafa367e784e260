namespace JS.Common.Core.Licensing
{
    /// <summary>
    /// Supplies the identifiers and unlock code check used by the licensing code.
    /// </summary>
    public interface IRegistrationProvider
    {

        /// <summary>
        /// Gets a registration number used for registration.
        /// </summary>
        /// <returns>The device's registration number.</returns>
        string GetRegistrationNumber();

        string GetMachineId();

        /// <summary>
        /// Checks the license's unlock code.
        /// </summary>
        bool IsUnlockCodeValid(ILicense license);
    }
}
