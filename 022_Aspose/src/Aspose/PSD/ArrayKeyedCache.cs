/*
 * Maps double arrays to double arrays in a dictionary that matches keys by element values rather
 * than by array reference, using the nested comparer. Beside it sit a converter delegate, a cache
 * source and an enabled flag that starts true.
 */
using System.Collections.Generic;
namespace Aspose.PSD
{
    internal class ArrayKeyedCache : PixelConverterBase
    {
        private CacheSource cacheSource;

        private Action2<double[], double[]> converter;

        /// <summary>
        /// The comparer hashes contents, so a key array changed after insertion hashes differently
        /// and can no longer be found.
        /// </summary>
        private readonly Dictionary<double[], double[]> cache = new Dictionary<double[], double[]>(new DoubleArrayComparer());

        private bool isEnabled = true;

        public ArrayKeyedCache() : base()
        {
        }

        private sealed class DoubleArrayComparer : IEqualityComparer<double[]>
        {
            public DoubleArrayComparer()
            {
            }

            /// <summary>
            /// Lengths must match, and elements are then compared by value.
            /// </summary>
            public bool Equals(double[] point1, double[] point2)
            {
                if (point1.Length != point2.Length)
                {
                    return false;
                }
                for (int i = 0; i < point1.Length; i++)
                {
                    // double.Equals treats NaN as equal to NaN, unlike ==, so keys holding NaN
                    // still match.
                    if (!point1[i].Equals(point2[i]))
                    {
                        return false;
                    }
                }
                return true;
            }

            public int GetHashCode(double[] point)
            {
                int hc = 1;
                for (int i = 0; i < point.Length; i++)
                {
                    double c = point[i];
                    // Folds each element's hash in order with a multiplier of 31: for {a, b} the
                    // result is 31*(31*1 + hash(a)) + hash(b). Element order therefore matters,
                    // and an empty array hashes to 1.
                    hc = 31 * hc + c.GetHashCode();
                }
                return hc;
            }
        }
    }
}
