/*
 * Every member of Metered forwards its call to ResourceLoader5.bsfj(), passing
 * ResourceLoader5.bsfh(), a fixed string key and an argument array. Members that return a value
 * call bxma and cast its result to decimal, while the others call bxlx and return nothing. The
 * class keeps no state of its own.
 */
namespace GalnoRas.Conversion
{
    using System.Diagnostics;
    /// <summary>
    /// Provides methods for metered licensing.
    /// </summary>
    [DebuggerNonUserCode]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class Metered
    {
        /// <summary>
        /// Sets the metered key to verify metered API.
        /// </summary>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // The array order is fixed: the instance first, then publicKey, then privateKey.
            // SetMeteredKey is the only member that passes this.
            object[] args = new object[3];
            args[0] = this;
            args[1] = publicKey;
            args[2] = privateKey;
            ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "O.Mu8R@'I+", args);
        }
        
        public static decimal GetConsumptionQuantity()
        {
            // Unboxing to decimal throws InvalidCastException if bxma returns another boxed type,
            // and NullReferenceException if it returns null.
            return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "qjsFOR@'I+", (object[])null);
        }
        
        public static decimal GetConsumptionCredit()
        {
            return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "3M)k7R@'I+", (object[])null);
        }

        internal static void ReportQuantity(long quantity)
        {
            object[] args = new object[1];
            args[0] = quantity;
            ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "I@d(&R@'I+", args);
        }
        internal static void ResetMetering()
        {
            // A null argument array is passed here, not an empty one.
            ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "H_-k$R@'I,", (object[])null);
        }
        internal static void ReportCredit(long credit)
        {
            object[] args = new object[1];
            args[0] = credit;
            ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "lCOW>R@'I,", args);
        }
        static decimal CalculateConsumption(long value)
        {
            object[] args = new object[1];
            args[0] = value;
            return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "L7Y$/R@'I!", args);
        }
    }
}
