using GalnoRas.Classification.Domain.Licenser;
using GalnoRas.Classification.Internal.Services;
using System;
namespace GalnoRas.Classification
{
    /// <summary>
    /// This class represents Metered API. 
    /// You should call SetMeteredKey method before using the API to calculate consumption correctly.
    /// Also you can check MeteredQuantity and MeteredCredit static methods to check consumption
    /// </summary>
    public class Metered
    {
        /// <summary>
        /// Sets the metered licensekey.
        /// </summary>
        /// <param name="publicKey">Public api key</param>
        /// <param name="privateKey">Private api key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Empty keys are rejected the same way as null keys, with ArgumentNullException.
            if (publicKey == null || publicKey.Length == 0)
            {
                throw new ArgumentNullException("publicKey");
            }
            if (privateKey == null || privateKey.Length == 0)
            {
                throw new ArgumentNullException("privateKey");
            }
            var meteredLicense = new MeteredLicense();
            // A false result from Activate becomes InvalidOperationException. Nothing is returned
            // on success.
            if (!meteredLicense.Activate(publicKey, privateKey))
            {
                throw new InvalidOperationException("Authentication failed.");
            }
        }

        /// <summary>
        /// Gets the consumed quantity.
        /// </summary>
        public static decimal GetConsumptionQuantity()
        {
            // These getters are static and read MeteredLicense.GetInstance(), so they need no
            // Metered object.
            return MeteredLicense.GetInstance().ConsumptionQuantity;
        }

        /// <summary>
        /// Gets the consumption cost.
        /// </summary>
        public static decimal GetConsumptionCredit()
        {
            return MeteredLicense.GetInstance().ConsumptionCredit;
        }
    }
}
