using System.Runtime.InteropServices;
using GalnoRas.Redaction.Internal.Api;

namespace GalnoRas.Redaction
{
    /// <summary>
    /// The metered information
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        /// <summary>
        ///     Sets GalnoRas.Metered license
        /// </summary>
        /// <param name="publicKey">Metered license public key</param>
        /// <param name="privateKey">Metered license private key</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Both keys are passed through unchanged. This setter is an instance method, while the
            // consumption members are static.
            ReflectionHelper.SetMeteredKey.Apply(GalnoRasAssemblyHelper.GetAssembly(), publicKey, privateKey);
        }

        /// <summary>
        ///     Gets consumed values for quantity
        /// </summary>
        public static decimal GetConsumptionQuantity()
        {
            return ReflectionHelper.GalnoRasGetConsumptionQuantityMetered.Apply(GalnoRasAssemblyHelper.GetAssembly());
        }

        /// <summary>
        ///     Gets consumption credit
        /// </summary>
        public static decimal GetConsumptionCredit()
        {
            return ReflectionHelper.GalnoRasGetConsumptionCreditMetered.Apply(GalnoRasAssemblyHelper.GetAssembly());
        }

        /// <summary>
        /// Adds to the consumption quantity size
        /// </summary>
        /// <param name="size">Value to add</param>
        internal static void ReportMeteredUnits(long size)
        {
                // DocumentFormatInstance.ReportMeteredUsage reports through this method, always
                // with at least one unit per call.
                ReflectionHelper.SetConsumptionQuantityMetered.Apply(GalnoRasAssemblyHelper.GetAssembly(),
                        size);
        }

        /// <summary>
        /// Adds to the consumption credit size
        /// </summary>
        /// <param name="size">Value to add</param>
        internal static void ReportProcessedBytes(long size)
        {
            // The value is a byte count, unlike ReportMeteredUnits, which takes units.
            ReflectionHelper.SetConsumptionCreditMetered.Apply(GalnoRasAssemblyHelper.GetAssembly(),
                size);
        }

        /// <summary>
        /// Refreshes the consumed credit size
        /// </summary>
        internal static void RefreshMeter()
        {
            // The returned value is discarded; the call is made only for its effect.
            ReflectionHelper.GetConsumedCreditSizeMetered.Apply(GalnoRasAssemblyHelper.GetAssembly());
        }
    }
}
