using System;

namespace JS.Common
{
    /// <summary>
    /// Represents a singleton wrapper around a service provider.
    /// </summary>
    public interface IAppServiceProvider
    {
        /// <summary>
        /// Gets the service for type T.
        /// </summary>
        /// <typeparam name="T">The type of the service.</typeparam>
        /// <returns>An object of the given type where it is registered in the service provider.</returns>
        T Get<T>() where T : class;

        /// <summary>
        /// Gets the service for a given type.
        /// </summary>
        /// <param name="type">A System.Type object specifying the type of service object to get.</param>
        /// <returns>An object of the given type where it is registered in the service provider.</returns>
        object Get(Type type);
    }
}
