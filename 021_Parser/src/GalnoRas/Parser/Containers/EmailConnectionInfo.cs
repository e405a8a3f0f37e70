namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents email connection info.
    /// </summary>
    public sealed class EmailConnectionInfo
    {
        /// <summary>
        /// Only the static Create methods build instances, so fields are set only through them.
        /// </summary>
        private EmailConnectionType connectionType;
        private string host;
        private int port;
        private string mailboxUri;
        private string userName;
        private string password;
        private string domain;

        /// <summary>
        /// The constructor is private, so every instance carries a connection type set by one of
        /// the factory methods.
        /// </summary>
        private EmailConnectionInfo(EmailConnectionType connectionType) {
            SetConnectionType(connectionType);
        }

        /// <summary>
        /// Gets the email connection type.
        /// </summary>
        /// <value>The email connection type.</value>
        public EmailConnectionType ConnectionType => connectionType;

        private void SetConnectionType(EmailConnectionType value) {
            connectionType = value;
        }

        /// <summary>
        /// Gets mailbox server host.
        /// </summary>
        /// <value>Mailbox server host.</value>
        public string Host => host;

        private void SetHost(string value) {
            host = value;
        }

        /// <summary>
        /// Gets mailbox server port.
        /// </summary>
        /// <value>Mailbox server port.</value>
        public int Port => port;

        private void SetPort(int value) {
            port = value;
        }

        /// <summary>
        /// Gets mailbox plain URI.
        /// </summary>
        /// <value>Mailbox plain URI.</value>
        public string MailboxUri => mailboxUri;

        private void SetMailboxUri(string value) {
            mailboxUri = value;
        }

        /// <summary>
        /// Gets user name used to authenticate to mailbox.
        /// </summary>
        /// <value>User name.</value>
        public string UserName => userName;

        private void SetUserName(string value) {
            userName = value;
        }

        /// <summary>
        /// Gets password used to authenticate to mailbox.
        /// </summary>
        /// <value>Password.</value>
        public string Password => password;

        private void SetPassword(string value) {
            password = value;
        }

        /// <summary>
        /// Gets account domain used to authenticate to mailbox.
        /// </summary>
        /// <value>Account domain.</value>
        public string Domain => domain;

        private void SetDomain(string value) {
            domain = value;
        }

        /// <summary>
        /// Creates new Exchange Web Service connection info.
        /// </summary>
        /// <param name="mailboxUri">Exchange mailbox URI.</param>
        /// <param name="userName">User name to access this mailbox.</param>
        /// <param name="password">User password to access this mailbox.</param>
        /// <param name="domain">Account domain.</param>
        /// <returns>Exchange Web Service connection info.</returns>
        public static EmailConnectionInfo CreateEwsConnectionInfo(string mailboxUri, string userName, string password, string domain) {
            EmailConnectionInfo info = new EmailConnectionInfo(EmailConnectionType.Ews);
            // EWS connects by mailbox URI, so the host stays null and the port is -1.
            info.SetHost(null);
            info.SetPort(-1);
            info.SetMailboxUri(mailboxUri);
            info.SetUserName(userName);
            info.SetPassword(password);
            info.SetDomain(domain);
            return info;
        }
        /// <summary>
        /// Creates new Exchange Web Service connection info.
        /// </summary>
        /// <param name="mailboxUri">Exchange mailbox URI.</param>
        /// <param name="userName">User name to access this mailbox.</param>
        /// <param name="password">User password to access this mailbox.</param>
        /// <returns>Exchange Web Service connection info.</returns>
        public static EmailConnectionInfo CreateEwsConnectionInfo(string mailboxUri, string userName, string password) {
            // The domain is left null when none is given.
            return CreateEwsConnectionInfo(mailboxUri, userName, password, null);
        }

        /// <summary>
        /// Creates new POP3 connection info.
        /// </summary>
        /// <param name="host">POP3 mailbox host.</param>
        /// <param name="port">POP3 mailbox port.</param>
        /// <param name="userName">User name to access this mailbox.</param>
        /// <param name="password">User password to access this mailbox.</param>
        /// <returns>Post Office Protocol Version 3 connection info.</returns>
        public static EmailConnectionInfo CreatePopConnectionInfo(string host, int port, string userName, string password) {
            EmailConnectionInfo info = new EmailConnectionInfo(EmailConnectionType.Pop);
            // POP3 and IMAP connect by host and port; the mailbox URI and domain stay null. The
            // port is stored without range checks.
            info.SetMailboxUri(null);
            info.SetDomain(null);
            info.SetHost(host);
            info.SetPort(port);
            info.SetUserName(userName);
            info.SetPassword(password);
            return info;
        }

        /// <summary>
        /// Creates new IMAP connection info.
        /// </summary>
        /// <param name="host">IMAP mailbox host.</param>
        /// <param name="port">IMAP mailbox port.</param>
        /// <param name="userName">User name to access this mailbox.</param>
        /// <param name="password">User password to access this mailbox.</param>
        /// <returns>Internet Message Access Protocol connection info.</returns>
        public static EmailConnectionInfo CreateImapConnectionInfo(string host, int port, string userName, string password) {
            EmailConnectionInfo info = new EmailConnectionInfo(EmailConnectionType.Imap);
            // Same rules as POP3: only the host, port and credentials are set.
            info.SetMailboxUri(null);
            info.SetDomain(null);
            info.SetHost(host);
            info.SetPort(port);
            info.SetUserName(userName);
            info.SetPassword(password);
            return info;
        }
    }
}
