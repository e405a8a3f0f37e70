/*
 * Bundles a short array, an int array and three int indices into one record, next to two static
 * short arrays and three static instances of the class.
 */
namespace ZenviNor
{
    internal sealed class CodeTable2
    {
        internal static readonly short[] DefaultShortTable;
        internal static readonly short[] AlternateShortTable;
        internal static CodeTable2 Standard;
        internal static CodeTable2 Extended;
        internal static CodeTable2 Compact;
        internal short[] shortValues;
        internal int[] intValues;
        internal int firstIndex;
        internal int secondIndex;
        internal int thirdIndex;
        /// <summary>
        /// Stores the given arrays by reference, not as copies.
        /// </summary>
        internal CodeTable2(short[] a, int[] b, int c, int d, int e)
        {
            this.shortValues = a;
            this.intValues = b;
            this.firstIndex = c;
            this.secondIndex = d;
            this.thirdIndex = e;
        }
    }
}
