/*
 * License passes its public and internal operations to ResourceProvider's invoker, together with a
 * resource stream, an opaque key string and the call's arguments. The static constructor creates
 * one shared LicenseHolder, which wraps a LicenseState. Private helpers resolve paths relative to
 * an assembly's code base and read a file into a memory stream through a five-second timeout
 * reader.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using IO = System.IO;

namespace GalnoRas.Merger
{
    /// <summary>
    /// Controls access to the component.
    /// </summary>
    [ComVisible(false)]
    public sealed class License
    {
        static License()
        {
            licenseHolder = new LicenseHolder();
        }

        /// <summary>
        /// The invoker's result is unboxed to bool, so the call must return a boxed boolean or the
        /// cast throws.
        /// </summary>
        internal static bool IsLicensed => (bool)ResourceProvider.GetInvoker().InvokeWithResult(ResourceProvider.GetResourceStream(), "V4O<NR@'HK", null);

        /// <summary>
        /// Sets the license to use the component.
        /// </summary>
        /// <param name="licenseStream">Stream to the license file.</param>
        public void SetLicense(IO.Stream licenseStream)
        {
            ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetResourceStream(), "!M,jSR@'K;", new object[] { this, licenseStream });
        }

        /// <summary>
        /// Sets the license to use the component.
        /// </summary>
        /// <param name="licensePath">Path to the license file.</param>
        public void SetLicense(String licensePath)
        {
            // The calling assembly is passed as an extra argument; GetCallingAssembly here reports
            // the assembly that called SetLicense.
            ResourceProvider.GetInvoker().Invoke(
                ResourceProvider.GetResourceStream(),
                "_k!EkR@'K/",
                new object[] { this, licensePath },
                null,
                null,
                new object[] { Assembly.GetCallingAssembly() });
        }

        internal static void InitializeLicense()
        {
            ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetResourceStream(), ";P'MPR@'HE", null);
        }

        private static string GetAppPath(string appName, Assembly assembly)
        {
            return IO.Path.Combine(GetAssemblyLocation(assembly), appName);
        }

        private static IO::MemoryStream GetLicenseMemoryStream(String licenseFile)
        {
            // The reader is disposed only after all bytes are read and copied into the returned
            // stream.
            using (var timeoutReader = new TimeoutReader(TimeSpan.FromSeconds(5)))
            {
                return new IO::MemoryStream(timeoutReader.ReadAllBytes(licenseFile));
            }
        }

        private static string GetAssemblyLocation(Assembly assembly)
        {
            var uri = new Uri(assembly.CodeBase);
            return IO::Path.GetDirectoryName(uri.LocalPath);
        }

        internal sealed class LicenseHolder
        {
            readonly LicenseState mResources;

            internal LicenseHolder()
            {
                mResources = new LicenseState();
            }
        }

        static readonly LicenseHolder licenseHolder;
    }
}
