/*
 * Works on numbers held as five ulong elements: it copies them, allocates arrays of five or ten
 * elements, tests them for equality, one or zero, and packs them into a 40-byte array for a TFq.
 */
namespace ZenbeMex.Bidi
{
    internal static class JF0
    {
        public static void d(ulong[] source, ulong[] target)
        {
            // Both arrays must have at least five elements, or an IndexOutOfRangeException is
            // thrown.
            target[0] = source[0];
            target[1] = source[1];
            target[2] = source[2];
            target[3] = source[3];
            target[4] = source[4];
        }

        public static void v(ulong[] source, int sourceOffset, ulong[] target, int targetOffset)
        {
            target[targetOffset] = source[sourceOffset];
            target[targetOffset + 1] = source[sourceOffset + 1];
            target[targetOffset + 2] = source[sourceOffset + 2];
            target[targetOffset + 3] = source[sourceOffset + 3];
            target[targetOffset + 4] = source[sourceOffset + 4];
        }

        public static ulong[] c()
        {
            return new ulong[5];
        }

        /// <summary>
        /// This has ten elements, twice the usual width.
        /// </summary>
        public static ulong[] t()
        {
            return new ulong[10];
        }

        public static bool n(ulong[] x, ulong[] y)
        {
            // This returns false at the first element that differs, scanning from index 4 down to
            // 0.
            for (int num = 4; num >= 0; num--)
            {
                if (x[num] != y[num])
                {
                    return false;
                }
            }

            return true;
        }

        public static bool B(ulong[] value)
        {
            // This is true only when element 0 is 1 and elements 1 to 4 are all 0.
            if (value[0] != 1)
            {
                return false;
            }

            for (int i = 1; i < 5; i++)
            {
                if (value[i] != 0L)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool b(ulong[] value)
        {
            for (int num = 0; num < 5; num++)
            {
                if (value[num] != 0L)
                {
                    return false;
                }
            }

            return true;
        }

        public static TFq m(ulong[] value)
        {
            byte[] array = new byte[40];
            for (int i = 0; i < 5; i++)
            {
                ulong num = value[i];
                // Zero elements are skipped because the new byte array already holds zeros.
                if (num != 0)
                {
                    // Element i goes to byte offset (4 - i) * 8, so element 0 lands at 32 and
                    // element 4 at 0.
                    eFq.N3(num, array, 4 - i << 3);
                }
            }

            return new TFq(1, array);
        }
    }
}
