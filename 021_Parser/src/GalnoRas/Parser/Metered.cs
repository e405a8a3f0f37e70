namespace GalnoRas.Parser
{
    /// <summary>
    /// Represents GalnoRas Metered consumption API
    /// </summary>
    public class Metered
    {
        /// <summary>
        /// The shared AppInfo instance is set only if none exists yet, so an instance set earlier
        /// is never replaced.
        /// </summary>
        public Metered()
        {
            if (AppInfo.GetInstance() == null)
            {
                AppInfo.SetInstance(new BuildInfo());
            }
        }

        /// <summary>
        /// Set Metered public key and private key
        /// </summary>
        /// <param name="publicKey">Metered public Key</param>
        /// <param name="privateKey">Metered private Key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // The instance is passed first, then both keys, in that order.
            object[] args = new object[] { this, publicKey, privateKey };
            Dispatcher2 dispatcher = LicenseEngineProvider.GetDispatcher();
            dispatcher.Execute(LicenseEngineProvider.GetPayloadStream(), "@5]u\"1GU[s", args);
        }

        /// <summary>
        /// Gets the Consumption Data from the API calls
        /// </summary>
        /// <returns>Returns decimal data</returns>
        public static decimal GetConsumptionQuantity()
        {
            // The result is cast directly to decimal, so a value of any other type throws
            // InvalidCastException.
            return (decimal)LicenseEngineProvider.GetDispatcher().Evaluate(LicenseEngineProvider.GetPayloadStream(), "4uP8T1GU\\\"", null);
        }

        /// <summary>
        /// Gets the Credit Data from the API calls
        /// </summary>
        /// <returns>Returns decimal data</returns>
        public static decimal GetConsumptionCredit()
        {
            // The same cast rule applies as for the quantity.
            return (decimal)LicenseEngineProvider.GetDispatcher().Evaluate(LicenseEngineProvider.GetPayloadStream(), "7lE4]1GU[_", null);
        }
    }
}
