namespace GalnoRas.Conversion
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// License Class.
    /// </summary>
    [ComVisible(false)]
    public sealed class License
    {
        /// <summary>
        /// The lock object
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// The initialize lock
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly LicenseHolder InitializeLock = new LicenseHolder();

        /// <summary>
        /// Gets a value indicating whether a valid license is applied.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static bool HasValidLicense =>
            (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "rh#gSR@'HZ", (object[])null);

        /// <summary>
        /// Set's properties of components from the embedded license file.
        /// </summary>
        /// <param name="licenseStream">The license stream.</param>
        public void SetLicense(Stream licenseStream)
        {
            // The instance is passed first so that the invoked method applies the license to this
            // object.
            var parameters = new object[] { this, licenseStream };
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), "A\"TBbR@'HZ", parameters);
        }

        /// <summary>
        /// Set's properties of components from the license file.
        /// </summary>
        /// <param name="licensePath">The license path.</param>
        public void SetLicense(string licensePath)
        {
            var parameters = new object[] { this, licensePath };
            // GetCallingAssembly must be called directly in this public method. Moved into a
            // helper, it would report this assembly instead of the caller's.
            var context = new object[] { Assembly.GetCallingAssembly() };
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), "`1NZnR@'HX", parameters, (Type[])null, (Type[])null, context);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is licensed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is licensed; otherwise, <c>false</c>.
        /// </value>
        public bool IsLicensed
        {
            get
            {
                // The instance is passed so that the result reflects this object's license state.
                var parameters = new object[] { this };
                return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "0;\"l.R@'HO", parameters);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        internal static void Initialize()
        {
            // No arguments are passed. Any state comes from the static fields of this class.
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), ";4jJPR@'HU", (object[])null);
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="assembly">The assembly.</param>
        private static string GetFullPath(string fileName, Assembly assembly)
        {
            // A relative name resolves next to the assembly. If fileName is rooted, Path.Combine
            // returns it unchanged.
            return Path.Combine(GetDirectoryPath(assembly), fileName);
        }

        /// <summary>
        /// Gets the directory path.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        private static string GetDirectoryPath(Assembly assembly)
        {
            // Going through Uri.LocalPath yields a file system path. An assembly with an empty
            // Location makes the Uri constructor throw.
            var uri = new Uri(assembly.Location);
            return Path.GetDirectoryName(uri.LocalPath);
        }

        /// <summary>
        /// Gets the memory stream of the web address content.
        /// </summary>
        /// <param name="address">The web address.</param>
        private static MemoryStream DownloadData(string address)
        {
            // The download is limited to five seconds. The whole response is held in memory, and
            // the client is disposed once the bytes are copied.
            using (var client = new TimeoutWebClient3(TimeSpan.FromSeconds(5)))
            {
                return new MemoryStream(client.DownloadData(address));
            }
        }

        /// <summary>
        /// Initializes the license state.
        /// </summary>
        private sealed class LicenseHolder
        {
            /// <summary>
            /// The license state
            /// </summary>
            private readonly LicenseState3 state;

            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseHolder"/> class.
            /// </summary>
            public LicenseHolder()
            {
                // This runs when the static field is initialised, so it happens once, during type
                // initialisation.
                Initialize(ref this.state);
            }

            /// <summary>
            /// Initializes the specified state.
            /// </summary>
            /// <param name="state">The state.</param>
            private static void Initialize(ref LicenseState3 state)
            {
                var parameters = new object[] { state };
                var invoker = ResourceLoader5.GetInvoker();
                var codeStream = ResourceLoader5.GetCodeStream();
                try
                {
                    // The invoked method works on the array element, not on the ref argument.
                    invoker.InvokeMethod(codeStream, "ae,2sR@'HL", parameters);
                }
                finally
                {
                    // This is done in finally so that state gets whatever was written to
                    // parameters[0], even when the call throws.
                    state = (LicenseState3)parameters[0];
                }
            }
        }
    }
}
