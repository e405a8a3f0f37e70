namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents UpdatePassword options.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UpdatePasswordOptions : IUpdatePasswordOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatePasswordOptions"/> class.
        /// </summary>
        /// <param name="newPassword">The new password.</param>
        public UpdatePasswordOptions(string newPassword)
        {
            // Stored as given, with no null or empty check. The field is readonly, so the password
            // cannot change after construction.
            this.newPassword = newPassword;
        }
        /// <summary>
        /// Gets the new password.
        /// </summary>
        /// <value>
        /// The new password.
        /// </value>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string newPassword;
        public string NewPassword
        {
            get
            {
                return this.newPassword;
            }
        }
     }
}
