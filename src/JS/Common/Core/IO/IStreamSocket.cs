using System.Threading.Tasks;

namespace JS.Common.Core.IO
{
    /// <summary>
    /// Represents a socket provider.
    /// </summary>
    public interface ISocketProvider
    {
        /// <summary>
        /// Creates a new stream socket.
        /// </summary>
        IStreamSocket CreateStream();

        /// <summary>
        /// Creates a secure network stream socket.
        /// </summary>
        IStreamSocket CreateSecureStream();

        /// <summary>
        /// Returns the resolved host address as raw bytes for the given caster address.
        /// </summary>
        byte[] GetHostAddress(string casterAddress);
    }

    /// <summary>
    /// Represents a generalized socket.
    /// </summary>
    public interface IStreamSocket
    {

        /// <summary>
        /// Reports whether the socket is currently connected.
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Gets or sets the amount of time a System.Net.Sockets.Socket will wait to
        /// receive data once invoking a receive.
        /// </summary>
        int ReceiveTimeout { get; set; }

        /// <summary>
        /// Connects to a hostname and port.
        /// </summary>
        void Connect(string hostName, int port);

        /// <summary>
        /// Asynchronously connect to a host.
        /// </summary>
        
        Task ConnectAsync(string hostName, int port);

        /// <summary>
        /// Receives data from a connected socket.
        /// </summary>
        /// <param name="buffer">An array of type byte that is the storage location
        /// for received data.</param>
        int Receive(byte[] buffer);

        /// <summary>
        /// Asynchronously receives data from a connected socket.
        /// </summary>
        /// <param name="buffer">An array of type byte that is the storage location
        /// for received data.</param>
        
        Task<int> ReceiveAsync(byte[] buffer);

        /// <summary>
        /// Sends data to a connected socket.
        /// </summary>
        /// <param name="buffer">An array of type byte that is the storage location for
        /// received data.</param>
        int Send(byte[] buffer);

        /// <summary>
        /// Asynchronously sends data to a connected socket.
        /// </summary>
        /// <param name="buffer">An array of type byte that is the storage location for
        /// received data.</param>
        
        Task<int> SendAsync(byte[] buffer);

        /// <summary>
        /// Shuts down a socket for receiving and sending.
        /// </summary>
        void Shutdown();
    }
}
