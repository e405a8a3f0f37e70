using System;

namespace ZenbeMex.DigitalSignatures
{
    /// <summary>
    /// Represents additional settings..
    /// </summary>
    public class DigitalSignatureTimestampSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureTimestampSettings"/> class.
        /// </summary>
        public DigitalSignatureTimestampSettings() : this(null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureTimestampSettings"/> class.
        /// </summary>
        /// <param name="serverUrl">The server URL.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        public DigitalSignatureTimestampSettings(string serverUrl, string userName, string password) : this(serverUrl, userName, password, TimeSpan.FromSeconds(100))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureTimestampSettings"/> class.
        /// </summary>
        /// <param name="serverUrl">The server URL.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="timeout">The timeout.</param>
        public DigitalSignatureTimestampSettings(string serverUrl, string userName, string password, TimeSpan timeout)
        {
            // Stored as given with no checks, so a null ServerUrl, UserName or Password passes
            // through unchanged. The parameterless constructor leaves all three null. A zero or
            // negative timeout is also accepted here.
            ServerUrl = serverUrl;
            UserName = userName;
            Password = password;
            // Only this overload sets a custom limit. The three-argument and parameterless
            // constructors chain here with TimeSpan.FromSeconds(100), so their default is 100
            // seconds. Changing that default in one place changes it for both.
            Timeout = timeout;
        }

        /// <summary>
        /// Gets or sets the URL of the server
        /// </summary>
        /// <value>
        /// The server URL.
        /// </value>
        public string ServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        public TimeSpan Timeout { get; set; }
    }
}
