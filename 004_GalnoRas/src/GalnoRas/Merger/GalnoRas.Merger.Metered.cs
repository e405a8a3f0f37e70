using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Merger
{
    /// <summary>
    ///   <para>The class specifies settings for metered license.</para>
    /// </summary>
    [ComVisible(false)]
    public class Metered
    {
        /// <summary>
        /// Runs Initialize once per application domain, before the first instance is created or any
        /// static member is used.
        /// </summary>
        static Metered()
        {
            Initialize();
        }

        /// <summary>
        ///   <para>Specifies public and private keys.</para>
        /// </summary>
        /// <param name="publicKey">Public key.</param>
        /// <param name="privateKey">Private key.</param>
        public void SetMeteredKey(string publicKey, string privateKey)
        {
            // Arguments go by position: this instance first, then the public key, then the private
            // key.
            object[] array = new object[3];
            array[0] = (object)this;
            array[1] = (object)publicKey;
            array[2] = (object)privateKey;
            ReflectionInvoker invoker = ResourceProvider.GetInvoker();
            System.IO.Stream stream = ResourceProvider.GetStream();
            string key = "+e>6sR@'IH";
            object[] objArray = array;
            invoker.Invoke(stream, key, objArray);
        }

        /// <summary>
        ///   <para>Gets the consumption quantity. Note that while using this method the result is not updated instantly, you need to wait at least 12 hours after the last consumed operation.</para>
        /// </summary>
        /// <returns>
        ///   <para>Returns consumption quantity.</para>
        /// </returns>
        public static decimal GetConsumptionQuantity()
        {
            // The boxed result is unboxed straight to decimal; a result of any other type throws
            // InvalidCastException.
            return (decimal) ResourceProvider.GetInvoker().InvokeWithResult(ResourceProvider.GetStream(), "b+5/rR@'IM", (object[]) null);
        }

        /// <summary>
        ///   <para>Gets the consumption credit. Note that while using this method the result is not updated instantly, you need to wait at least 12 hours after the last consumed operation.</para>
        /// </summary>
        /// <returns>
        ///   <para>Returns consumption credit.</para>
        /// </returns>
        public static decimal GetConsumptionCredit()
        {
            return (decimal) ResourceProvider.GetInvoker().InvokeWithResult(ResourceProvider.GetStream(), "hjpC2R@'IK", (object[]) null);
        }

        internal static decimal QuantityForBytes(long size)
        {
            object[] array = new object[1];
            array[0] = (object)size;
            ReflectionInvoker invoker = ResourceProvider.GetInvoker();
            System.IO.Stream stream = ResourceProvider.GetStream();
            string key = "VOjEOR@'J2";
            object[] objArray = array;
            return (decimal) invoker.InvokeWithResult(stream, key, objArray);
        }

        internal static void ReportUsage()
        {
            ReflectionInvoker invoker = ResourceProvider.GetInvoker();
            System.IO.Stream stream = ResourceProvider.GetStream();
            string key = "G+G7sR@'K+";
            invoker.Invoke(stream, key, (object[]) null);
        }

        internal static void ReportBytesUsage(long size)
        {
            object[] array = new object[1];
            array[0] = (object)size;
            ReflectionInvoker invoker = ResourceProvider.GetInvoker();
            System.IO.Stream stream = ResourceProvider.GetStream();
            string key = ":nF;NR@'JH";
            object[] objArray = array;
            invoker.Invoke(stream, key, objArray);
        }

        /// <summary>
        /// Divides by 20 and rounds up, with a minimum of one unit. For example, 0 and 20 both give
        /// 1, and 21 gives 2. The cast to int throws OverflowException when the quotient is outside
        /// the int range.
        /// </summary>
        private static int RoundUpToUnits(decimal qty)
        {
            int num = (int) Math.Ceiling(qty / new decimal(20));
            if (num == 0)
                num = 1;
            return num;
        }

        /// <summary>
        /// The divisor is 104857600 with scale 2, which is 1048576 (1024 × 1024). For example,
        /// 3145728 bytes gives 3 and 524288 gives 0.5. The result is not rounded.
        /// </summary>
        private static decimal BytesToMegabytes(long size)
        {
            return (decimal) size / new decimal(104857600, 0, 0, false, (byte) 2);
        }

        private static void Initialize()
        {
            ReflectionInvoker invoker = ResourceProvider.GetInvoker();
            System.IO.Stream stream = ResourceProvider.GetStream();
            string key = "+.]$qR@'IH";
            invoker.Invoke(stream, key, (object[]) null);
        }
    }
}
