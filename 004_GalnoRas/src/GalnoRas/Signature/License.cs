/*
 * Sets up the licence from a path or a stream, and offers static loaders for a path, a stream and
 * an embedded licence. No member does the work itself: each bundles its inputs into an object
 * array, gets an Invoker and a resource stream from ResourceLoader5, and passes both to
 * Invoker.Invoke with a fixed string key. The two public setters put the instance itself first in
 * the array, the static loaders pass only their input, and the embedded loader passes null.
 */
using System.Runtime.InteropServices;
using System.IO;

namespace GalnoRas.Signature
{
    /// <summary>
    /// Represents GalnoRas.Signature license.
    /// </summary>    
    [ComVisible(false)]
    public sealed class License
    {
        #region Public Methods

        /// <summary>
        /// Sets the license.
        /// </summary>
        /// <param name="licensePath">The license file path or URI.</param>
        public void SetLicense(string licensePath)
        {
            // The instance comes first and the path second, and Invoke receives the array in that
            // order, so reordering it changes which value arrives in each position.
            object[] args = new object[] { this, licensePath };
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream resource = ResourceLoader5.GetResourceStream();
            invoker.Invoke(resource, "3h;n7R@'J6", args);
        }

        /// <summary>
        /// Sets the license.
        /// </summary>
        /// <param name="licenseStream">The license content.</param>
        public void SetLicense(Stream licenseStream)
        {
            object[] args = new object[] { this, licenseStream };
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream resource = ResourceLoader5.GetResourceStream();
            invoker.Invoke(resource, "6Cja?R@'J6", args);
        }

        #endregion

        #region Internal Methods

        internal static void LoadLicenseFromPath(string licensePath)
        {
            object[] args = new object[] { licensePath };
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream resource = ResourceLoader5.GetResourceStream();
            invoker.Invoke(resource, "Z^m_[R@'J-", args);
        }

        internal static void LoadLicenseFromStream(Stream stream)
        {
            object[] args = new object[] { stream };
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream resource = ResourceLoader5.GetResourceStream();
            invoker.Invoke(resource, "24^A2R@'J-", args);
        }

        internal static void LoadEmbeddedLicense()
        {
            Invoker invoker = ResourceLoader5.GetInvoker();
            Stream resource = ResourceLoader5.GetResourceStream();
            // This loader takes no input, so null is passed instead of an argument array.
            invoker.Invoke(resource, "hOU:1R@'J*", null);
        }

        #endregion
    }
}
