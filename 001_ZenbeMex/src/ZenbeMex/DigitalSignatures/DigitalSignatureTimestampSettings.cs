namespace ZenbeMex.DigitalSignatures
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents RFC 3161 timestamp server settings used during digital signature creation.
    /// </summary>
    public class DigitalSignatureTimestampSettings
    {
        /// <summary>
        /// Hiding the backing fields from debugger windows means each value shows only once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string serverUrl;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string userName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TimeSpan timeout;

        /// <summary>
        /// The server URL, user name and password all start as null.
        /// </summary>
        public DigitalSignatureTimestampSettings()
            : this((string)null, (string)null, (string)null)
        {
        }

        /// <summary>
        /// The timeout defaults to one hundred seconds, TimeSpan.FromSeconds(100).
        /// </summary>
        public DigitalSignatureTimestampSettings(string serverUrl, string userName, string password)
            : this(serverUrl, userName, password, TimeSpan.FromSeconds(100))
        {
        }

        public DigitalSignatureTimestampSettings(string serverUrl, string userName, string password, TimeSpan timeout)
        {
            // Values are stored exactly as given, with no checks, so null, empty strings, or a
            // zero or negative timeout are all accepted here.
            this.ServerUrl = serverUrl;
            this.UserName = userName;
            this.Password = password;
            this.Timeout = timeout;
        }

        /// <summary>
        /// Timestamp authority URL.
        /// </summary>
        public string ServerUrl
        {
            get { return this.serverUrl; }
            set { this.serverUrl = value; }
        }

        /// <summary>
        /// A user to access timestamp authority.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// A password to access timestamp authority.
        /// </summary>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// Gets or sets the time-out when sending request to timestamp authority.
        /// </summary>
        public TimeSpan Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
    }
}
