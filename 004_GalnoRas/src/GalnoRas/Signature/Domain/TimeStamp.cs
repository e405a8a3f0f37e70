using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// TimeStamp authority.
    /// </summary>
    [ComVisible(false)]
    public struct TimeStamp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeStamp"/> struct.
        /// </summary>
        /// <param name="url">Timestamp authority URL.</param>
        /// <param name="user">User name.</param>
        /// <param name="password">User's password.</param>
        public TimeStamp(string url, string user, string password)
        {
            // Because this is a struct, assigning it copies all three strings. Changing a property
            // on a copy leaves the original as it was, and default(TimeStamp) has all three set to
            // null.
            this.Url = url;
            this.User = user;
            this.Password = password;
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }
    }
}
