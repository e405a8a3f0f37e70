using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Internal;

namespace GalnoRas.Watermark
{
    /// <summary>
    /// This class is used to work with metered license
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class Metered
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Metered" /> class.
        /// </summary>
        public Metered()
        {
            // Every construction calls the static SetInstance with a new descriptor, so creating a
            // Metered object has an effect beyond this instance.
            ProductDescriptor.SetInstance(new ProductInfo6());
        }

        /// <summary>
        ///  Applies Metered License
        /// </summary>
        /// <param name="publicKey">The public key</param>
        /// <param name="privateKey">The private key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // If either key is null or empty the call returns without error. The caller gets no
            // signal that nothing was applied.
            if (string.IsNullOrEmpty(publicKey) || string.IsNullOrEmpty(privateKey))
            {
                return;
            }

            var meteredProvider = MeteredProvider.Instance();
            // When no provider instance is available, the keys are dropped silently.
            if (meteredProvider != null)
            {
                meteredProvider.InitMetered(publicKey, privateKey);
            }
        }

        /// <summary>
        /// Gets Consumption Quantity. Returns total consumption quantity in MB's.
        /// </summary>
        /// <returns>Consumption Quantity</returns>
        public static decimal GetConsumptionQuantity()
        {
            // This is static, so it can be called whether or not SetMeteredKey ran. The value
            // comes straight from the provider.
            return MeteredProvider.GetConsumptionQuantity();
        }

        /// <summary>
        /// Gets Consumption Credit. Returns the total credit in tokens.
        /// </summary>
        /// <returns>Consumption Credit</returns>
        public static long GetConsumptionCredit()
        {
            // This is static like the quantity getter and is read directly from the provider.
            return MeteredProvider.GetConsumptionCredit();
        }
    }
}
