/*
 * Static 64-bit bit operations: isolating the highest or lowest set bit, bit counts built from xFD
 * helpers on 32-bit halves, a De Bruijn lookup, reversal and rotation. Signed and unsigned pairs
 * share one body through casts, and the unsigned shifts avoid sign extension.
 */
using System;

namespace iCD
{
    internal static class kFD
    {
        private static readonly byte[] DeBruijnTable = new byte[]
        {
            63, 00, 01, 52, 02, 06, 53, 26,
            03, 37, 40, 07, 33, 54, 47, 27,
            61, 04, 38, 45, 43, 41, 21, 08,
            23, 34, 58, 55, 48, 17, 28, 10,
            62, 51, 05, 25, 36, 39, 32, 46,
            60, 44, 42, 20, 22, 57, 16, 09,
            50, 24, 35, 31, 59, 19, 56, 15,
            49, 30, 18, 14, 29, 13, 12, 11
        };

        public static long v(long value)
        {
            return (long) B((ulong) value);
        }

        [CLSCompliant(false)]
        public static ulong B(ulong value)
        {
            // Copies the highest set bit into every lower position. Subtracting the value shifted
            // right by one then leaves only that bit: 11 smears to 15, and 15 - 7 = 8. Zero stays
            // zero.
            value |= value >> 1;
            value |= value >> 2;
            value |= value >> 4;
            value |= value >> 8;
            value |= value >> 16;
            value |= value >> 32;
            return value - (value >> 1);
        }

        public static long c(long value)
        {
            // In two's complement this keeps only the lowest set bit, so 12 & -12 = 4, and zero
            // gives zero.
            return value & -value;
        }

        [CLSCompliant(false)]
        public static ulong b(ulong value)
        {
            return (ulong) c((long)value);
        }

        public static int u(long value)
        {
            int hi = (int)(value >> 32);
            int bc = 0;
            // When the upper half is empty, the lower half is passed to xFD.t and 32 is added.
            if (hi == 0)
            {
                bc = 32;
                hi = (int)value;
            }
            return bc + xFD.t(hi);
        }

        public static int g(long value)
        {
            // The index is the top six bits of the lowest set bit multiplied by the constant.
            byte dbc = DeBruijnTable[(int)(uint)((ulong)((value & -value) * 315175865370177754L) >> 58)];
            // nlz is -1 only for a zero value, so zero returns table entry 63 plus 1, which is 64.
            // Any other value gives an nlz of 0.
            long nlz = ((value & 0xffffffffL | (long)((ulong)value >> 32)) - 1L) >> 63;
            return dbc - (int)nlz;
        }

        public static int e(long value)
        {
            return N((ulong)value);
        }

        [CLSCompliant(false)]
        public static int N(ulong value)
        {
            return xFD.N((uint)value) + xFD.N((uint)(value >> 32));
        }

        public static long t(long value)
        {
            return (long)m((ulong) value);
        }

        [CLSCompliant(false)]
        public static ulong m(ulong value)
        {
            value = RF0.t(value, 0x5555555555555555UL, 1);
            value = RF0.t(value, 0x3333333333333333UL, 2);
            value = RF0.t(value, 0x0F0F0F0F0F0F0F0FUL, 4);
            return O(value);
        }

        public static long n(long value)
        {
            return (long)O((ulong) value);
        }

        [CLSCompliant(false)]
        public static ulong O(ulong value)
        {
            // Each mask picks two bytes that sit four apart, and one rotation moves both into
            // mirrored positions. Together they reverse the byte order, so 0x0102030405060708
            // becomes 0x0807060504030201.
            return T(value & 0xFF000000FF000000UL, 8)
                | T(value & 0x00FF000000FF0000UL, 24)
                | T(value & 0x0000FF000000FF00UL, 40)
                | T(value & 0x000000FF000000FFUL, 56);
        }

        public static long Y(long value, int shift)
        {
            // With a shift of 0 the second shift count is 64, which C# masks to 0, so the value
            // comes back unchanged.
            return (value << shift) | (long)((ulong)value >> (64 - shift));
        }

        [CLSCompliant(false)]
        public static ulong T(ulong value, int shift)
        {
            return (value << shift) | (value >> (64 - shift));
        }

        public static long M(long value, int shift)
        {
            return (long)((ulong)value >> shift) | (value << (64 - shift));
        }

        [CLSCompliant(false)]
        public static ulong K(ulong value, int shift)
        {
            return (value >> shift) | (value << (64 - shift));
        }
    }
}
