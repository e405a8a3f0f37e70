using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Configuring
{
    /// <summary>
    /// Contains timeout setting, port number to use on a particular TCP endpoint.
    /// </summary>
    [ComVisible(false)]
    public class TcpSettings : INetworkSettings
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _listeningPort;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sendTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _receiveTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _connectTimeout;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _retryTimeout;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="listeningPort">On which port number the node is listening to.</param>
        /// <param name="sendTimeout">Send data timeout in seconds. Note: set reasonable value to detect dead nodes.</param>
        /// <param name="receiveTimeout">Receive data timeout in seconds. Note: set reasonable value to detect dead nodes.</param>
        /// <param name="connectTimeout">New connection timeout in seconds.</param>
        /// <param name="retryTimeout">New connection retry timeout in seconds.</param>
        public TcpSettings(int listeningPort, int sendTimeout, int receiveTimeout, int connectTimeout, int retryTimeout)
        {
            // The setters are private, so this constructor is the only place these values are set
            // and an instance never changes afterwards.
            setListeningPort(listeningPort);
            setSendTimeout(sendTimeout);
            setReceiveTimeout(receiveTimeout);
            setConnectTimeout(connectTimeout);
            setRetryTimeout(retryTimeout);
        }

        /// <summary>
        /// Gets on which port number the node is listening to.
        /// </summary>
        public int ListeningPort
        {
            get
            {
                return _listeningPort;
            }
        }

        /// <summary>
        /// Values are stored exactly as given. Zero, negative or out-of-range ports and timeouts
        /// are not rejected here.
        /// </summary>
        private void setListeningPort(int value)
        {
            _listeningPort = value;
        }

        /// <summary>
        /// Gets send data timeout in seconds.
        /// </summary>
        public int SendTimeout
        {
            get
            {
                return _sendTimeout;
            }
        }

        /// <summary>
        /// All four timeouts are kept in seconds as passed in; no unit conversion happens in this
        /// class.
        /// </summary>
        private void setSendTimeout(int value)
        {
            _sendTimeout = value;
        }

        /// <summary>
        /// Gets receive data timeout in seconds.
        /// </summary>
        public int ReceiveTimeout
        {
            get
            {
                return _receiveTimeout;
            }
        }

        private void setReceiveTimeout(int value)
        {
            _receiveTimeout = value;
        }

        /// <summary>
        /// Gets new connection timeout in seconds.
        /// </summary>
        public int ConnectTimeout
        {
            get
            {
                return _connectTimeout;
            }
        }

        private void setConnectTimeout(int value)
        {
            _connectTimeout = value;
        }

        /// <summary>
        /// Gets new connection retry timeout in seconds.
        /// </summary>
        public int RetryTimeout
        {
            get
            {
                return _retryTimeout;
            }
        }

        private void setRetryTimeout(int value)
        {
            _retryTimeout = value;
        }
    }
}
