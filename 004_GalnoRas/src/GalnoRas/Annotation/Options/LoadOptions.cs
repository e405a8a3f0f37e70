using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Options
{
    /// <summary>
    /// Defines document loading options.
    /// </summary>
    [ComVisible(false)]
    public class LoadOptions
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object version;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> fontDirectories = new List<string>();

        /// <summary>
        /// Gets or sets a password for documents with encryption.
        /// </summary>
        public string Password
        {
            get { return this.password; }
            // Used only for documents that have encryption.
            set { this.password = value; }
        }

        /// <summary>
        /// Gets or sets a version to load.
        /// </summary>
        public object Version
        {
            get { return version; }
            // Typed as object to match the keys used in VersionsList.
            set { version = value; }
        }

	    /// <summary>
	    /// Gets or sets the list of directories to load additional fonts from.
	    /// </summary>
		public List<string> FontDirectories
	    {
		    get { return fontDirectories; }
		    // The setter accepts any list, including null, which replaces the initial empty list.
		    set { fontDirectories = value; }
	    }
    }
}
