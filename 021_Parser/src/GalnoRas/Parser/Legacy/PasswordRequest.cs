using System;

namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// Notification receiver password request
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PasswordRequest
    {
        /// <summary>
        /// Filled in by an IPasswordProvider. When the preview factory sees Cancel set to true, it
        /// rethrows the original invalid password exception and ignores Password.
        /// </summary>
        private bool cancel;
        private string password;

        /// <summary>
        /// Gets the cancel option.
        /// </summary>
        public bool Cancel { get { return cancel; } set { cancel = value; } }

        /// <summary>
        /// Gets the password.
        /// Password can be null, that will be treated as invalid password, and loading will be cancelled.
        /// </summary>
        public string Password { get { return password; } set { password = value; } }
    }
}
