using System.Runtime.InteropServices;

namespace GalnoRas.Search
{
    /// <summary>
    /// Provides functionality to set Metered Licensing key.
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        #region Methods

        /// <summary>
        /// Sets Metered Licensing key.
        /// </summary>
        /// <param name="publicKey">Public key (4 words).</param>
        /// <param name="privateKey">Private key (4 words).</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Both keys and this instance are handed to the invoker as they are; nothing is
            // checked here.
            ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "?(@OYR@'IV", new object[] { this, publicKey, privateKey });
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Gets the consumption quantity (Metered Licensing).
        /// </summary>
        /// <returns>Consumption quantity.</returns>
        public static decimal GetConsumptionQuantity()
        {
            // The boxed result is unboxed to decimal, so a result of any other type throws
            // InvalidCastException and a null result throws NullReferenceException.
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetCodeStream(), "9q7iIR@'IS", null);
        }

        /// <summary>
        /// Gets the consumption credit (Metered Licensing).
        /// </summary>
        /// <returns>Consumption credit.</returns>
        public static decimal GetConsumptionCredit()
        {
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetCodeStream(), "PFS8:R@'IT", null);
        }

        #endregion
    }
}
