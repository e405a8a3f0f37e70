/*
 * Integer arithmetic for selection sizes. a and b scale a start value against a fragment size,
 * either by the reduced ratio in ScaleToParent or by a float percentage. They then add parentSize
 * times the interval length and clamp the result at zero.
 */
using System;

namespace ZenbeMex.Revisions.Internal
{
    internal sealed class Pla
    {
        internal static int a(int selectionStart, int selectionIntervalLength, int fragmentSize, int parentSize)
        {
            int preferedSelectionSize = ScaleToParent(selectionStart, fragmentSize);
            return Pla.Bound(preferedSelectionSize, selectionIntervalLength, parentSize);
        }

        internal static int b(int selectionStart, int selectionIntervalLength, float fragmentSize, int parentSize)
        {
            int selectionSize = Percentage(selectionStart, fragmentSize);
            return Pla.Bound(selectionSize, selectionIntervalLength, parentSize);
        }

        private static int Bound(int a, int b, int c)
        {
            // For a = 15, b = 2, c = 10 the result is 15 + 20 = 35; any negative sum becomes 0.
            return System.Math.Max(0, a + c * b);
        }

        /// <summary>
        /// Computes value * basis / 100 with smaller intermediates. ReduceFactors strips at most
        /// two 5s and two 2s, so factor always divides 100. For basis 30, reduced is 3 and factor
        /// is 10, so value 50 gives 50 * 3 / 10 = 15. Basis 0 leaves reduced at 0 and throws
        /// DivideByZeroException.
        /// </summary>
        internal static int ScaleToParent(int value, int basis)
        {
            int reduced = ReduceFactors(basis);
            int factor = basis / reduced;
            return value * reduced / (100 / factor);
        }

        internal static int Percentage(int a, float b)
        {
            // The cast truncates toward zero, so 7 at 12.5 gives 0.875 and returns 0.
            return (int)(a * b / 100);
        }

        internal static int ReduceFactors(int a)
        {
            int n = a;
            if (n % 5 == 0)
            {
                n /= 5;
            }

            if (n % 2 == 0)
            {
                n /= 2;
            }

            if (n % 5 == 0)
            {
                n /= 5;
            }

            if (n % 2 == 0)
            {
                n /= 2;
            }

            return n;
        }
    }
}
