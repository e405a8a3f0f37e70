namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents an email connection.
    /// </summary>
    public abstract class EmailConnection
    {
        private readonly string userName;
        private readonly string password;

        protected EmailConnection(string userName, string password)
        {
            // Null credentials become empty strings, so UserName and Password are never null.
            this.userName = userName ?? string.Empty;
            this.password = password ?? string.Empty;
        }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserName => this.userName;

        /// <summary>
        /// Gets the password.
        /// </summary>
        public string Password => this.password;
    }
}
