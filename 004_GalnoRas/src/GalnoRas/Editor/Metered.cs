using System.Runtime.InteropServices;

namespace GalnoRas.Editor
{
    /// <summary>
    /// Class to control metering license consumption using PublicKey and PrivateKey.
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        /// <summary>
        /// Runs Initialize once, before the first instance is created or any static member is used.
        /// If it throws, every later use of the type fails with TypeInitializationException.
        /// </summary>
        static Metered()
        {
            Initialize();
        }

        /// <summary>
        /// Sets metered license public and private keys.
        /// </summary>
        /// <param name="publicKey">A value to Metered PublicKey</param>
        /// <param name="privateKey">A value to Metered PrivateKey</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Each member forwards to the ResourceLoader5 invoker with a fixed string key. Here
            // the instance is passed first, followed by both keys unchanged.
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "jI`'9R@'Jb", new object[] { this, publicKey, privateKey });
        }

        /// <summary>
        /// Gets consumption quantity.
        /// </summary>
        /// <returns>Returns a Consumption Quantity value.</returns>
        public static decimal GetConsumptionQuantity()
        {
            // The returned object is unboxed straight to decimal, so a null or any other boxed
            // type throws instead of converting.
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetStream(), "5bF[?R@'Jb", null);
        }

        /// <summary>
        /// Gets consumption credit.
        /// </summary>
        /// <returns>Returns a Consumption Credit value.</returns>
        public static decimal GetConsumptionCredit()
        {
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetStream(), "L7b*0R@'Jc", null);
        }

        internal static void ReportConsumption(long quantity)
        {
            // The quantity is passed boxed as a long, so the callee receives a long, not an int.
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "2k?S4R@'K5", new object[] { quantity });
        }

        internal static void SendHeartbeat()
        {
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "?_<s^R@'Jo", null);
        }

        internal static void ReportTransaction(long quantity)
        {
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "Y+;2VR@'K9", new object[] { quantity });
        }

        private static void Initialize()
        {
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetStream(), "/t\\c-R@'Je", null);
        }
    }
}
