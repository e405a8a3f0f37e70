using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the connection properties to load documents from the email server with POP3 protocol.
    /// </summary>
    public sealed class EmailPopConnection : EmailConnection
    {
        private readonly string host;
        private readonly int port;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public EmailPopConnection(string host, int port, string userName, string password) : base(userName, password)
        {
            // Host is required; null or empty throws. Port is stored unchecked, so any int,
            // including zero or negative, is accepted.
            if (string.IsNullOrEmpty(host))
                throw new ArgumentException(ResourceStrings.azv(844085064));

            this.host = host;
            this.port = port;
        }

        /// <summary>
        /// Gets the host.
        /// </summary>
        public string Host => this.host;

        /// <summary>
        /// Gets the port.
        /// </summary>
        public int Port => this.port;
    }
}
