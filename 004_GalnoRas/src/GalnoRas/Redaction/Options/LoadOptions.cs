namespace GalnoRas.Redaction.Options
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///     Represents the load option for Galnoras.Redaction document.
    /// </summary>
    [ComVisible(false)]
    public class LoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions"/> class.
        /// </summary>
        public LoadOptions()
        {
            // A default instance carries an empty password, not null.
            this.Password = string.Empty;
            // Pre-rasterizing is off by default. Turning it on moves rasterization time and memory
            // into loading.
            this.PreRasterize = false;
        }

        /// <summary>
        /// Initializes a new instance of the LoadOptions class.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="preRasterize"> A value determining whether to pre-rasterize the document for faster access or not.
        /// The default value is <c>false</c>.
        /// Setting the value to <c>true</c> could cause performance issues of rasterization the document on it loading process including a memory usage. </param>
        public LoadOptions(string password, bool preRasterize)
        {
            // No null check is made, so a null password is stored as given, unlike the
            // parameterless constructor.
            this.Password = password;
            this.PreRasterize = preRasterize;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to pre-rasterize the document for faster access or not.
        /// </summary>
        /// <remarks>
        /// The default value is <c>false</c>.
        /// Setting the property value to <c>true</c> could cause performance issues
        /// of rasterization the document on it loading process including a memory usage.
        /// </remarks>
        public bool PreRasterize { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }
    }
}
