using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the connection properties to load documents from the email server with IMAP protocol.
    /// </summary>
    public sealed class EmailImapConnection : EmailConnection
    {
        private readonly string host;
        private readonly int port;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public EmailImapConnection(string host, int port, string userName, string password) : base(userName, password)
        {
            // Host is required; null or empty throws. Port is stored without any range check, so
            // zero or negative values pass.
            if (string.IsNullOrEmpty(host))
                throw new ArgumentException(ResourceStrings.azv(844083364));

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
