namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents the security options.
    /// </summary>
    public class Security
    {
        /// <summary>
        /// Both passwords start null and are stored as given.
        /// </summary>
        private string documentOpenPassword;
        private string permissionsPassword;
        private Permissions permissions;

        /// <summary>
        /// Default constructor of <c>Security</c> class.
        /// </summary>
        public Security()
        {
            // Every permission is granted unless the caller narrows the set.
            Permissions = Permissions.AllowAll;
        }

        /// <summary>
        /// Gets or sets the password required to open the document.
        /// </summary>
        public string DocumentOpenPassword
        {
            get { return documentOpenPassword; }
            set { documentOpenPassword = value; }
        }

        /// <summary>
        /// Gets or sets the password required to change document's security settings.
        /// </summary>
        public string PermissionsPassword
        {
            get { return permissionsPassword; }
            set { permissionsPassword = value; }
        }

        /// <summary>
        /// Gets or sets the permissions.
        /// </summary>
        public Permissions Permissions
        {
            get { return permissions; }
            set { permissions = value; }
        }
    }
}
