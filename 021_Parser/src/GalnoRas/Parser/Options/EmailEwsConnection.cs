using System;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents the connection properties to load documents from the email server with EWS protocol.
    /// </summary>
    public sealed class EmailEwsConnection : EmailConnection
    {
        private readonly string mailboxUri;
        private readonly string domain;

        public EmailEwsConnection(string mailboxUri, string domain, string userName, string password) : base(userName, password)
        {
            // A mailbox URI is mandatory; null and empty both fail here, before any field is
            // assigned.
            if (string.IsNullOrEmpty(mailboxUri))
                throw new ArgumentException(ResourceStrings.azv(844083435));

            this.mailboxUri = mailboxUri;
            // Unlike the URI, domain is optional, and null is stored as an empty string.
            this.domain = domain ?? string.Empty;
        }

        /// <summary>
        /// Gets the mailbox URI.
        /// </summary>
        public string MailboxUri => this.mailboxUri;

        /// <summary>
        /// Gets the domain.
        /// </summary>
        public string Domain => this.domain;
    }
}
