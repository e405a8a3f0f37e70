using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace GalnoRas.Comparison
{
    /// <summary>
    /// Provides methods to set product license. Using valid license 
    /// removes all evaluation limitations.
    /// </summary>
    [ComVisible(false)]
    public class License
    {
        #region  Methods

        /// <summary>
        /// Sets the license from a stream. 
        /// </summary>
        /// <param name="licenseStream">A stream that contains the license.</param>
        public void SetLicense(Stream licenseStream)
        {
            // Arguments are packed as this instance, then the license source.
            object[] arguments = new object[2];
            arguments[0] = this;
            arguments[1] = licenseStream;
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), "8Y;WHR@'Hc", arguments);
        }

        /// <summary>
        /// Sets the license from a uri.
        /// </summary>
        /// <param name="licenceUri">The uri to be accessed to get license xml.</param>
        private void SetLicense(Uri licenceUri)
        {
            object[] arguments = new object[2];
            arguments[0] = this;
            arguments[1] = licenceUri;
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), "7%^*CR@'HT", arguments);
        }

        /// <summary>
        /// Sets the license from a file.
        /// </summary>
        /// <param name="licensePath">A string that contains the license file name.</param>
        public void SetLicense(string licensePath)
        {
            object[] arguments = new object[2];
            arguments[0] = this;
            arguments[1] = licensePath;
            // GetCallingAssembly reports the caller of this method, so the call must stay directly
            // in this method body.
            object[] callerArguments = new object[1];
            callerArguments[0] = Assembly.GetCallingAssembly();
            ResourceLoader5.GetInvoker().InvokeMethod(ResourceLoader5.GetCodeStream(), "e\"<8(R@'Ha", arguments, (Type[])null, (Type[])null, callerArguments);
        }

        #endregion


        /// <summary>
        /// Inner license instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly LicenseState3 InnerLicense;

        /// <summary>
        /// Initialize the <see cref="License"/> class.
        /// </summary>
        static License()
        {
            // Runs once per AppDomain, before the first use of any License member.
            License.InnerLicense = LicenseState3.DefaultResources;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool IsTrialLicense
        {
            get
            {
                // Evaluated on every read, with no caching.
                return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "c(CW\"R@'H\\", (object[])null);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool IsLicenseExpired
        {
            get
            {
                return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "jI`'9R@'H\\", (object[])null);
            }
        }

        /// <summary>
        /// A new KeyProvider3 is created on each call.
        /// </summary>
        internal void ApplyMeteredProvider()
        {
            License.InnerLicense.ReportContext(new KeyProvider3());
        }

        #region [Deprecated4.14]

        /// <summary>
        /// Gets full path to the working directory.
        /// </summary>
        /// <param name="subdirectory">Subdirectory path, relative to the working directory.</param>
        /// <param name="assembly">Assembly.</param>
        /// <returns>Full path to subdirectory within working directory.</returns>
        private static string GetFullPathToWorkingDirectory(string subdirectory, Assembly assembly)
        {
            // If subdirectory is rooted, Path.Combine returns it unchanged.
            return Path.Combine(GetWorkingDirectoryPath(assembly), subdirectory);
        }

        /// <summary>
        /// Gets working directory.
        /// </summary>
        /// <param name="assembly">Assembly.</param>
        /// <returns>Working directory.</returns>
        private static string GetWorkingDirectoryPath(Assembly assembly)
        {
            // CodeBase is a file URI; LocalPath turns it into a filesystem path and
            // GetDirectoryName drops the file name.
            Uri uri = new Uri(assembly.CodeBase);

            return Path.GetDirectoryName(uri.LocalPath);
        }

        #endregion
    }

    /// <summary>
    /// Provides methods to consume metered license.
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Metered"/> class.
        /// </summary>
        public Metered()
        {
            ProductDescriptor.SetInstance(new KeyProvider3());
            Assembly assembly = typeof(ProductDescriptor).Assembly;
            string description = ProductDescriptor.GetInstance().GetDescription();
            string version = assembly.GetName().Version.ToString().Replace(".0", string.Empty);
            string diffkey = string.Format("{0} {1}", description, version);
        }

        #endregion

        /// <summary>
        /// Sets public and private key required for metered license.
        /// </summary>
        /// <param name="publicKey">Public key.</param>
        /// <param name="privateKey">Private key.</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Empty strings are rejected like null, both with ArgumentNullException; publicKey is
            // checked first.
            if (((!string.IsNullOrEmpty(publicKey)) && (!string.IsNullOrEmpty(privateKey))) == false)
            {
                if (string.IsNullOrEmpty(publicKey))
                {
                    throw new ArgumentNullException("publicKey");
                }
                if (string.IsNullOrEmpty(privateKey))
                {
                    throw new ArgumentNullException("privateKey");
                }
            }
            RuntimeBridge meteredLicenser = new RuntimeBridge();
            // On failed authentication nothing is installed here and InvalidOperationException is
            // thrown.
            if (!meteredLicenser.HasPair(publicKey, privateKey))
            {
                throw new InvalidOperationException("Authentication failed.");
            }
            License license = new License();
            KeyProvider3 provider = new KeyProvider3();
            // The descriptor must be set before ApplyMeteredProvider, which reports with the
            // current provider.
            ProductDescriptor.SetInstance(provider);
            license.ApplyMeteredProvider();
        }

        /// <summary>
        /// Gets consumption quantity.
        /// </summary>
        public static decimal GetConsumptionQuantity()
        {
            return RuntimeBridge.GetInstance().GetWidthValue();
        }

        /// <summary>
        /// Gets consumption credit.
        /// </summary>
        public static decimal GetConsumptionCredit()
        {
            return RuntimeBridge.GetInstance().GetHeightValue();
        }

        /// <summary>
        /// The value is recorded as given, without rounding.
        /// </summary>
        internal static void RecordConsumptionQuantity(double consumptionCredit)
        {
            UsageTracker tracker = UsageTracker.GetInstance();
            tracker.RecordDouble(consumptionCredit);
        }

        internal static void RecordConsumptionUnits(double pageCount)
        {
            // One unit per started block of 20 pages, never fewer than 1: 0 or 19 pages give 1, 20
            // gives 2, 45 gives 3.
            long pageCountAfterRoundDown = (int)(pageCount / 20) + 1;
            UsageTracker.GetInstance().RecordLong(pageCountAfterRoundDown);
        }

        internal static void RecordSingleUse()
        {
            // Records exactly one unit per call.
            UsageTracker.GetInstance().RecordLong(1L);
        }
    }
}
