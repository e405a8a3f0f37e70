namespace GalnoRas.Metadata
{
    /// <summary>
    /// Metered licensing implementation.
    /// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    public class Metered
    {
        /// <summary>
        /// Sets the metered key.
        /// </summary>
        /// <param name="publicKey">The product meta.</param>
        /// <param name="privateKey">The private meta.</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
			// Both keys go to the invoker unchanged, with no null or empty check here.
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "GFkFuR@'K/", new object[] {this, publicKey, privateKey});
        }

        /// <summary>
        /// Gets consumed quantity for session.
        /// </summary>
        /// <returns>Amount of document processing calls.</returns>
        public static decimal GetConsumptionQuantity()
        {

            // The boxed result is unboxed to decimal. A null result throws NullReferenceException,
            // and any other boxed type throws InvalidCastException.
            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "lCOW>R@'K,", null);
        }

        /// <summary>
        /// Gets consumed data in megabytes for session.
        /// </summary>
        /// <returns>The consumed data in megabytes.</returns>
        public static decimal GetConsumptionCredit()
        {

            return (decimal)ResourceLoader5.GetInvoker().InvokeWithResult(ResourceLoader5.GetResourceStream(), "@\\03`R@'H_", null);
        }

		private static void ApplyLicense()
		{
			ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetResourceStream(), "&\"]DbR@'H\\", null);
		}
	}
}
