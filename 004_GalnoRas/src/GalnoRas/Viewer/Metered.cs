using System.Runtime.InteropServices;

namespace GalnoRas.Viewer
{
    /// <summary>
    /// The Metered class used to set metered key and get consumption quantity and credit. 
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        /// <summary>
        /// Set metered licensing public and private keys.
        /// </summary>
        /// <param name="publicKey">Public key</param>
        /// <param name="privateKey">Private key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            Invoker invoker = ResourceLoader5.GetInvoker();
            // Both keys are passed on as given; this method does no null or empty check on them.
            invoker.Invoke(ResourceLoader5.GetMethodStream(), "n!K`=R@'JJ", new object[] { this, publicKey, privateKey });
        }

        /// <summary>
        /// Get consumption quantity.
        /// </summary>
        public static decimal GetConsumptionQuantity()
        {
            // The result is unboxed to decimal. A null result throws NullReferenceException and
            // any other boxed type throws InvalidCastException.
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetMethodStream(), ":mdlHR@'JJ", null);
        }

        /// <summary>
        /// Get consumption credit.
        /// </summary>
        public static decimal GetConsumptionCredit()
        {
            // Same unboxing rule as GetConsumptionQuantity.
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetMethodStream(), "O-lQ2R@'JK", null);
        }
    }
}
