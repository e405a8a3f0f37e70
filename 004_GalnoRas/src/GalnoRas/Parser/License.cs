namespace GalnoRas.Parser
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Loads license into product to enable allLicensed features.<br />
    /// Applies a textual or purchased License File, via SetLicense method<br />
    /// License File must be of extension .lic and can be embedded into your project as an embedded resource.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class License
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GalnoRas.Parser.LicenseValidator validator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The static constructor runs once per AppDomain, before the first License instance is
        /// created.
        /// </summary>
        static License()
        {
            GalnoRas.Parser.LicenseBootstrap.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class.
        /// </summary>
        public License()
        {
            this.validator = new GalnoRas.Parser.LicenseValidator();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// WebClient has no timeout setting of its own. Overriding GetWebRequest applies the
        /// timeout to every request the client creates.
        /// </summary>
        internal sealed class TimedWebClient : WebClient
        {
            #region Fields

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly TimeSpan timeout;

            #endregion

            #region Constructors and Destructors

            public TimedWebClient(TimeSpan timeout)
            {
                this.timeout = timeout;
            }

            #endregion

            #region Methods

            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest webRequest = base.GetWebRequest(address);
                if (webRequest != null)
                {
                    // WebRequest.Timeout is in milliseconds and applies to synchronous calls such
                    // as DownloadData. For example, 5 seconds becomes 5000.
                    webRequest.Timeout = (int)this.timeout.TotalMilliseconds;
                }

                return webRequest;
            }

            #endregion
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Loads License from file.
        /// </summary>
        /// <param name="filePath">Path to license file.</param>
        public void SetLicense(string filePath)
        {
            // The instance and the path are passed together as one argument array, with this
            // first.
            GalnoRas.Parser.ResourceLoader.GetInvoker().Invoke(
                GalnoRas.Parser.ResourceLoader.GetResourceStream(), 
                "R\\$.CR@'Hc", 
                new object[] { this, filePath });
        }

        /// <summary>
        /// Loads License from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void SetLicense(Stream stream)
        {
            GalnoRas.Parser.ResourceLoader.GetInvoker().Invoke(
                GalnoRas.Parser.ResourceLoader.GetResourceStream(), 
                "HCgb#R@'HF", 
                new object[] { this, stream });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Downloads the whole response into memory. A failed or timed-out request throws, and the
        /// exception reaches the caller. The returned stream is at position 0 and belongs to the
        /// caller.
        /// </summary>
        internal static MemoryStream DownloadStream(string uri)
        {
            MemoryStream result;
            // A 5-second limit means an unreachable host fails after about 5000 ms instead of the
            // default request timeout.
            using (GalnoRas.Parser.License.TimedWebClient webClient = new GalnoRas.Parser.License.TimedWebClient(TimeSpan.FromSeconds(5.0)))
            {
                MemoryStream memoryStream = new MemoryStream(webClient.DownloadData(uri));
                result = memoryStream;
            }

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Loads metered key into product to enable it for consumption-based billing.<br/>
    /// Applies a purchased Public and Private key pair, via SetMeteredKey method<br/>
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Metered"/> class.
        /// </summary>
        public Metered()
        {
            // A default provider is installed only when none is set, so a provider registered
            // earlier is kept.
            if (GalnoRas.Parser.MeteredProvider.GetInstance() == null)
            {
                GalnoRas.Parser.MeteredProvider.SetInstance(new GalnoRas.Parser.DefaultMeteredProvider());
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Sets the metered key.
        /// </summary>
        /// <param name="publicKey">The public key.</param>
        /// <param name="privateKey">The private key.</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            GalnoRas.Parser.ResourceLoader.GetInvoker().Invoke(
                GalnoRas.Parser.ResourceLoader.GetResourceStream(), 
                "`h&foR@'HD", 
                new object[] { this, publicKey, privateKey });
        }

        /// <summary>
        /// Gets the consumption quantity.
        /// </summary>
        /// <returns>Returns the consumption quantity.</returns>
        public static decimal GetConsumptionQuantity()
        {
            // The unboxing cast requires the result to be a boxed decimal. A null or any other
            // boxed type throws here.
            return (decimal)GalnoRas.Parser.ResourceLoader.GetInvoker().InvokeWithResult(
                GalnoRas.Parser.ResourceLoader.GetResourceStream(), 
                "SXuIFR@'HE", 
                null);
        }

        /// <summary>
        /// Gets the consumption credit.
        /// </summary>
        /// <returns>Returns the consumption credit.</returns>
        public static decimal GetConsumptionCredit()
        {
            // The same rule applies: anything other than a boxed decimal makes this cast throw.
            return (decimal)GalnoRas.Parser.ResourceLoader.GetInvoker().InvokeWithResult(
                GalnoRas.Parser.ResourceLoader.GetResourceStream(), 
                "%\\B;aR@'HE", 
                null);
        }

        #endregion
    }
}
