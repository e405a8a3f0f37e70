using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Redaction.Internal.Api;

namespace GalnoRas.Redaction
{
    /// <summary>
    ///     Provides functionality for basic licensing customization.
    /// </summary>
    [ComVisible(false)]
    public class License
    {
        /// <summary>
        ///     Sets GalnoRas license from path
        /// </summary>
        /// <param name="licensePath">Path to your GalnoRas license</param>
        public void SetLicense(string licensePath)
        {
            // The license is applied through reflection on the assembly returned by
            // GalnoRasAssemblyHelper. The path is passed on unchanged.
            ReflectionHelper.SetLicense.Apply(GalnoRasAssemblyHelper.GetAssembly(), licensePath);
        }

        /// <summary>
        ///     Sets GalnoRas license from stream
        /// </summary>
        /// <param name="licenseStream">Stream of your GalnoRas license</param>
        public void SetLicense(Stream licenseStream)
        {
            // The stream is handed over as is; this method neither rewinds nor closes it.
            ReflectionHelper.SetLicense.Apply(GalnoRasAssemblyHelper.GetAssembly(), licenseStream);
        }

    }
}
