/*
 * Converts between the int codes 2308 to 2310 and fixed objects: d maps a code to an EFK field,
 * and v maps a bF5 instance back to its code; both throw ArgumentException for any other input.
 */
using System;

namespace ZenbeMex
{
    internal static class AFz
    {
        public static mF3 d(int d)
        {
            switch (d)
            {
                case 2308:
                    return EFK.V3;
                case 2309:
                    return EFK.U3;
                case 2310:
                    return EFK.X3;
                default:
                    throw new ArgumentException();
            }
        }

        public static int v(bF5 d)
        {
            // Matching is by reference, so a distinct bF5 instance that compares equal still
            // throws.
            if (ReferenceEquals(bF5.d, d))
                return 2308;
            if (ReferenceEquals(bF5.v, d))
                return 2309;
            if (ReferenceEquals(bF5.c, d))
                return 2310;
            throw new ArgumentException();
        }

        public static bool c(pFr d, mF3 v)
        {
            return d.pFriFb().d(v) && d.pFriFm() == null;
        }
    }
}
