using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Allows to specify additional options when loading document
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class LoadOptions
    {
        /// <summary>
        /// Defines default options.
        /// </summary>
        public static LoadOptions Default { get; } = new LoadOptions();

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions" /> class.
        /// </summary>
        public LoadOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions" /> class.
        /// </summary>
        /// <param name="password">The password for encrypted document.</param>
        public LoadOptions(string password)
        {
            // The password is stored as given, and null is accepted. LoadOptions.Default is one
            // shared instance, so setting Password on it affects every caller that uses it.
            this.Password = password;
        }

        /// <summary>
        /// Gets or sets the password for encrypted document.
        /// </summary>
        public string Password { get; set; }
    }
}
