namespace GalnoRas.Parser
{
    /// <summary>
    /// Represents password request arguments
    /// </summary>
    public sealed class PasswordRequest
    {
        /// <summary>
        /// Both fields start at their defaults: no cancel and a null password until the provider
        /// sets them.
        /// </summary>
        private bool _cancel;
        private string _password;

        /// <summary>
        /// Gets or sets whether loading operation should be canceled
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
        
        /// <summary>
        /// Gets or sets password for document that should be loaded. Ignored when <see cref="Cancel"/> is true.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
    }
}
