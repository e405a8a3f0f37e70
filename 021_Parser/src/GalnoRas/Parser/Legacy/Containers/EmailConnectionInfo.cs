using System;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// This class describes email connection settings.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EmailConnectionInfo
    {
        /// <summary>
        /// Immutable from outside: the only way to set these fields is through the three static
        /// factories, so each instance holds just the fields its connection type uses.
        /// </summary>
        private EmailConnectionType connectionType;
        private string host;
        private int port;
        private string mailboxUri;
        private string userName;
        private string password;
        private string domain;

        /// <summary>
        /// Private so callers must go through a factory, which fixes the type and clears the fields
        /// that type ignores.
        /// </summary>
        private EmailConnectionInfo(EmailConnectionType connectionType)
        {
            this.connectionType = connectionType;
        }

        /// <summary>
        /// Gets connection type, EWS, IMAP or POP.
        /// </summary>
        public EmailConnectionType ConnectionType
        {
            get { return this.connectionType; }
        }
        
        /// <summary>
        /// Gets host name of the server, this property is for IMAP and POP.
        /// </summary>
        public string Host
        {
            get { return this.host; }
        }
        
        /// <summary>
        /// Gets port value, this property is for IMAP and POP.
        /// </summary>
        public int Port
        {
            // Holds -1 for EWS connections, since the EWS factory sets no port.
            get { return this.port; }
        }
        
        /// <summary>
        /// Gets uri of the mail box, this property is for EWS and defines path to the source directory.
        /// </summary>
        public string MailboxUri
        {
            // Null for POP and IMAP connections.
            get { return this.mailboxUri; }
        }
        
        /// <summary>
        /// Gets user name, this property is for all connection types, EWS, IMAP and POP.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
        }
        
        /// <summary>
        /// Gets password, this property is for all connection types, EWS, IMAP and POP.
        /// </summary>
        public string Password
        {
            get { return this.password; }
        }
        
        /// <summary>
        /// Gets Domain, this property is for EWS.
        /// </summary>
        public string Domain
        {
            // Null for POP and IMAP connections, and for EWS when the three-argument factory is
            // used.
            get { return this.domain; }
        }
        
        /// <summary>
        /// Creates EWS connection information.
        /// </summary>
        /// <param name="mailboxUri">URI of the mailbox.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="domain">User domain.</param>
        /// <returns>Connection information.</returns>
        public static EmailConnectionInfo CreateEwsConnectionInfo(string mailboxUri, string userName, string password, string domain)
        {
            // Host and port are cleared here because EWS is addressed by mailbox URI only; port -1
            // marks it as not applicable.
            EmailConnectionInfo connectionInfo = new EmailConnectionInfo(EmailConnectionType.Ews);
            connectionInfo.host = null;
            connectionInfo.port = -1;
            connectionInfo.mailboxUri = mailboxUri;
            connectionInfo.userName = userName;
            connectionInfo.password = password;
            connectionInfo.domain = domain;
            return connectionInfo;
        }
        
        /// <summary>
        /// Creates EWS connection information.
        /// </summary>
        /// <param name="mailboxUri">URI of the mailbox.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <returns>Connection information.</returns>
        public static EmailConnectionInfo CreateEwsConnectionInfo(string mailboxUri, string userName, string password)
        {
            // Passes a null domain; no argument is validated here, so nulls reach the server
            // container as given.
            return CreateEwsConnectionInfo(mailboxUri, userName, password, null);
        }
        
        /// <summary>
        /// Create POP connection information.
        /// </summary>
        /// <param name="host">Host name.</param>
        /// <param name="port">Port number.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <returns>Connection information</returns>
        public static EmailConnectionInfo CreatePopConnectionInfo(string host, int port, string userName, string password)
        {
            // URI and domain are cleared because POP is addressed by host and port; the port is
            // stored unchecked, so zero or negative values pass through.
            EmailConnectionInfo connectionInfo = new EmailConnectionInfo(EmailConnectionType.Pop);
            connectionInfo.mailboxUri = null;
            connectionInfo.domain = null;
            connectionInfo.host = host;
            connectionInfo.port = port;
            connectionInfo.userName = userName;
            connectionInfo.password = password;
            return connectionInfo;
        }
      
        /// <summary>
        /// Createa IMAP connection information.
        /// </summary>
        /// <param name="host">Host name.</param>
        /// <param name="port">Port number.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <returns>Connection information.</returns>
        public static EmailConnectionInfo CreateImapConnectionInfo(string host, int port, string userName, string password)
        {
            // Same layout as POP; only the connection type differs, and the server container picks
            // the protocol from it.
            EmailConnectionInfo connectionInfo = new EmailConnectionInfo(EmailConnectionType.Imap);
            connectionInfo.mailboxUri = null;
            connectionInfo.domain = null;
            connectionInfo.host = host;
            connectionInfo.port = port;
            connectionInfo.userName = userName;
            connectionInfo.password = password;
            return connectionInfo;
        }
    }
}
