using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark
{
    /// <summary>
    /// This class is used to work with license for the entire API application.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class License
    {
        /// <summary>
        /// The only state this class holds. Every call is forwarded to this provider.
        /// </summary>
        private readonly KeyGenerator licenseProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="License" /> class.
        /// </summary>
        public License()
        {
            // Each License instance gets its own provider. Creating the object does not apply any
            // license.
            this.licenseProvider = new KeyGenerator();
        }

        /// <summary>
        /// Sets the license from a local file.
        /// </summary>
        /// <param name="filePath">Path to license file.</param>
        public void SetLicense(string filePath)
        {
            // The path is passed on unchanged. This method does no null or existence check.
            this.licenseProvider.SetLicense(filePath);
        }

        /// <summary>
        /// Sets the license.
        /// </summary>
        /// <param name="stream">License stream</param>
        public void SetLicense(Stream stream)
        {
            // The stream is passed on as given. This method neither rewinds nor disposes it.
            this.licenseProvider.SetLicense(stream);
        }

    }

}
