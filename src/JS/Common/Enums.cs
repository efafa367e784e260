namespace JS.Common
{
    /// <summary>
    /// Declared in order of widening audience, from Development to Release, with underlying values
    /// 0 to 3.
    /// </summary>
    public enum  BuildType
    {
        /// <summary>
        /// For developers
        /// </summary>
       Development, 

        /// <summary>
        /// For internal quality assurance engineers
        /// </summary>
       Alpha,

        /// <summary>
        /// For external quality assurance customers
        /// </summary>
        Beta, 

        /// <summary>
        /// For production customers
        /// </summary>
        Release
    }

    /// <summary>
    /// Byte order options, Big and Little.
    /// </summary>
    public enum  Endianness
    {
        Big,
        Little
    }
}
