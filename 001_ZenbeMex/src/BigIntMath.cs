/*
 * Multi-word arithmetic on little-endian arrays of 32-bit words, where index 0 is the least
 * significant word and every loop covers words 0 through length inclusive. The add and subtract
 * routines come in matching pairs that differ only in using unsigned or signed 64-bit carries.
 * Each one adds or subtracts, in place, a value shifted left by shift bits, split into a
 * whole-word offset and a sub-word remainder, and any carry or borrow out of word length is
 * dropped. The bit-length and comparison helpers read words from length downward, and SwapArrays
 * exchanges buffer references.
 */
using System;

internal static class BigIntMath
{
    /// <summary>
    /// In one pass, sets c to c + (y &lt;&lt; shift) and z to z + (old c &lt;&lt; shift) + (new c
    /// &lt;&lt; shift), both modulo 2^(32*(length+1)). carry holds the running sum for z and carry2
    /// the one for c. A ulong is enough because each step adds at most three words plus a small
    /// carry.
    /// </summary>
    internal static void AddShiftedSum(int length, int shift, uint[] z, uint[] y, uint[] c, uint[] tmp)
    {
        ulong carry;
        ulong carry2 = 0;
        uint tmp_int;
        uint c_int;

        carry = 0;

        // With no shift, each new c[i] is formed before it is added to z, so in the same step z
        // receives both the old c and the updated c.
        if (shift == 0)
        {
            for (int i = 0; i <= length; i++)
            {
                c_int = c[i];
                carry += z[i];
                carry += c_int;
                carry2 += c_int;
                carry2 += y[i];
                c_int = (uint)carry2;
                carry2 >>= 32;
                c[i] = c_int;
                carry += c_int;
                z[i] = (uint)carry;
                carry >>= 32;
            }
        }
        else if (shift < 32)
        {
            // For 0 < shift < 32, carry_x, carry_y and carry_c hold the previous unshifted word of
            // old c, y and new c, so that each shifted word can take in that word's high bits.
            // They start at 0, so word 0 is zero-filled from below.
            int i;
            uint carry_x, carry_y, carry_c;
            uint word_x, word_y, word_c;

            carry_x = 0;
            carry_y = 0;
            carry_c = 0;

            for (i = 0; i <= length; i++)
            {
                tmp_int = c[i];
                // C# masks a uint shift count to its low 5 bits, so >> -shift shifts right by 32 -
                // shift. For example, shift 3 moves the previous word's top 3 bits into the low 3
                // positions.
                word_x = (tmp_int << shift) | (carry_x >> -shift);
                carry_x = tmp_int;
                carry += z[i];
                carry += word_x;
                word_y = (y[i] << shift) | (carry_y >> -shift);
                carry_y = y[i];
                // carry2 takes the unshifted c[i] because only y is shifted into c, while z
                // receives both the old and the new c shifted.
                carry2 += tmp_int;
                carry2 += word_y;
                tmp_int = (uint)carry2;
                carry2 >>= 32;
                c[i] = tmp_int;
                word_c = (tmp_int << shift) | (carry_c >> -shift);
                carry_c = tmp_int;
                carry += word_c;
                z[i] = (uint)carry;
                carry >>= 32;
            }
        }
        else
        {
            // For shifts of 32 or more, the shift is split into whole words and a remainder. For
            // example, shift 70 gives whole_add_shift 2 and remainder_shift 6. Words below
            // whole_add_shift stay unchanged in both z and c, because the shifted operands are
            // zero there.
            int i;
            int whole_add_shift = shift >> 5, remainder_shift = shift & 31;
            uint word_x;

            // The loop overwrites c[i] before word i + whole_add_shift reads the old c at index i,
            // so the old words are kept in tmp. Copying length words is enough, since the highest
            // index read is length - whole_add_shift, which is at most length - 1.
            Array.Copy(c, 0, tmp, 0, length);

            if (remainder_shift == 0)
            {
                for (i = whole_add_shift; i <= length; i++)
                {
                    carry += z[i];
                    carry += tmp[i - whole_add_shift];

                    carry2 += c[i];
                    carry2 += y[i - whole_add_shift];

                    c[i] = (uint)carry2;
                    carry2 >>= 32;

                    // c[i - whole_add_shift] lies below i, so it already holds the updated c, or
                    // is unchanged when its index is below whole_add_shift.
                    carry += c[i - whole_add_shift];

                    z[i] = (uint)carry;
                    carry >>= 32;
                }
            }
            else
            {
                // save_z, save_y and save_c carry the previous unshifted word of old c, y and new
                // c across iterations for the sub-word shift, as in the shift < 32 branch.
                uint save_z = 0, save_c = 0, save_y = 0;
                uint word_y, word_c;

                for (i = whole_add_shift; i <= length; i++)
                {
                    word_x = tmp[i - whole_add_shift];
                    tmp_int = (word_x << remainder_shift) | (save_z >> -remainder_shift);

                    save_z = word_x;

                    carry += z[i];
                    carry += tmp_int;

                    word_y = y[i - whole_add_shift];
                    word_c = (word_y << remainder_shift) | (save_y >> -remainder_shift);
                    save_y = word_y;

                    carry2 += c[i];
                    carry2 += word_c;
                    c[i] = (uint)carry2;
                    carry2 >>= 32;

                    word_c = c[i - whole_add_shift];
                    tmp_int = (word_c << remainder_shift) | (save_c >> -remainder_shift);
                    save_c = word_c;

                    carry += tmp_int;
                    z[i] = (uint)carry;
                    carry >>= 32;
                }
            }
        }
    }

    /// <summary>
    /// Adds c &lt;&lt; shift into z and tmp &lt;&lt; shift into y as two independent carry chains
    /// over words whole_add_shift to length. c and tmp are only read, so no copy is taken. Shift 0
    /// goes to the first branch with whole_add_shift 0.
    /// </summary>
    internal static void AddShiftedPair(int length, int shift, uint[] z, uint[] y, uint[] c, uint[] tmp)
    {
        uint save_y, tmp_int;
        int i, whole_add_shift = shift >> 5, remainder_shift = shift & 31;
        ulong carry;
        ulong carry2;

        carry = 0;
        carry2 = 0;

        if (remainder_shift == 0)
        {
            for (i = whole_add_shift; i <= length; i++)
            {
                carry += z[i];
                carry2 += y[i];

                carry += c[i - whole_add_shift];
                carry2 += tmp[i - whole_add_shift];

                z[i] = (uint)carry;
                carry >>= 32;
                y[i] = (uint)carry2;
                carry2 >>= 32;
            }
        }
        else
        {
            uint save_x = 0, save_c = 0;
            uint word_y, word_y2;

            for (i = whole_add_shift; i <= length; i++)
            {
                word_y = c[i - whole_add_shift];
                word_y2 = tmp[i - whole_add_shift];
                // save_x and save_c hold the previous unshifted words of c and tmp. save_y here is
                // the current shifted tmp word, not a saved one.
                tmp_int = (word_y << remainder_shift) | (save_x >> -remainder_shift);
                save_y = (word_y2 << remainder_shift) | (save_c >> -remainder_shift);
                save_x = word_y;
                save_c = word_y2;

                carry += z[i];
                carry2 += y[i];

                carry += tmp_int;
                carry2 += save_y;

                z[i] = (uint)carry;
                carry >>= 32;
                y[i] = (uint)carry2;
                carry2 >>= 32;
            }
        }
    }

    /// <summary>
    /// Returns how many significant bits two's-complement z has, not counting sign bits. filler is
    /// the sign word, all zero bits or all one bits, taken from bit 31 of z[length] by an
    /// arithmetic shift.
    /// </summary>
    internal static int GetSignedBitLength(int length, uint[] z)
    {
        int last;
        uint filler;

        last = length;
        filler = (uint)(((int)z[last]) >> 31);

        // Words equal to filler hold only sign extension and are skipped. The scan stops at word 0
        // even if that word also equals filler.
        while (last > 0 && z[last] == filler)
            last--;

        // XOR with filler turns a negative word's leading ones into zeros. The result is 32 * last
        // + 32 minus what BitOperations.LeadingZeroCount reports for that word. Example: z = {5,
        // 0} with length 1 gives filler 0 and last 0, so the result is 32 minus the count for 5.
        return last * 32 + 32 - BitOperations.LeadingZeroCount((int)(z[last] ^ filler));
    }

    /// <summary>
    /// Unsigned form of GetSignedBitLength. It skips zero words from length downward, stopping at
    /// word 0, and returns 32 * last + 32 minus BitOperations.LeadingZeroCount of the top remaining
    /// word.
    /// </summary>
    internal static int GetBitLength(int length, uint[] z)
    {
        int last;

        last = length;

        while (last > 0 && z[last] == 0)
            last--;

        return last * 32 + 32 - BitOperations.LeadingZeroCount((int)z[last]);
    }

    /// <summary>
    /// Compares z and x as unsigned numbers of length + 1 words, starting at the top word. The
    /// first differing word decides, and equal values return false. length must be at least 0,
    /// since word length is read before the loop test.
    /// </summary>
    internal static bool IsLessMagnitude(int length, uint[] z, uint[] x)
    {
        do
        {
            if (z[length] < x[length])
                return true;
            else if (z[length] > x[length])
                return false;

        } while (--length >= 0);

        return false;
    }

    /// <summary>
    /// Mirrors AddShiftedSum with subtraction: c becomes c - (y &lt;&lt; shift) and z becomes z -
    /// (old c &lt;&lt; shift) - (new c &lt;&lt; shift), modulo 2^(32*(length+1)). The carries are
    /// signed longs and &gt;&gt;= 32 is an arithmetic shift, so a borrow moves up as a negative
    /// value such as -1 or -2, while the (uint) cast keeps the low 32 bits in two's complement.
    /// </summary>
    internal static void SubtractShiftedSum(int length, int shift, uint[] z, uint[] y, uint[] c, uint[] tmp)
    {
        long carry;
        long carry2 = 0;
        uint tmp_int;
        uint c_int;

        carry = 0;

        if (shift == 0)
        {
            for (int i = 0; i <= length; i++)
            {
                c_int = c[i];
                carry += z[i];
                carry -= c_int;
                carry2 += c_int;
                carry2 -= y[i];
                c_int = (uint)carry2;
                carry2 >>= 32;
                c[i] = c_int;
                carry -= c_int;
                z[i] = (uint)carry;
                carry >>= 32;
            }
        }
        else if (shift < 32)
        {
            int i;
            uint carry_x, carry_y, carry_c;
            uint word_x, word_y, word_c;

            carry_x = 0;
            carry_y = 0;
            carry_c = 0;

            for (i = 0; i <= length; i++)
            {
                tmp_int = c[i];
                word_x = (tmp_int << shift) | (carry_x >> -shift);
                carry_x = tmp_int;
                carry += z[i];
                carry -= word_x;
                word_y = (y[i] << shift) | (carry_y >> -shift);
                carry_y = y[i];
                carry2 += tmp_int;
                carry2 -= word_y;
                tmp_int = (uint)carry2;
                carry2 >>= 32;
                c[i] = tmp_int;
                word_c = (tmp_int << shift) | (carry_c >> -shift);
                carry_c = tmp_int;
                carry -= word_c;
                z[i] = (uint)carry;
                carry >>= 32;
            }
        }
        else
        {
            int i;
            int whole_add_shift = shift >> 5, remainder_shift = shift & 31;
            uint word_x;

            // As in AddShiftedSum, the old c is saved in tmp because each updated c[i] is written
            // before higher words read the old c at lower indices.
            Array.Copy(c, 0, tmp, 0, length);

            if (remainder_shift == 0)
            {
                for (i = whole_add_shift; i <= length; i++)
                {
                    carry += z[i];
                    carry -= tmp[i - whole_add_shift];

                    carry2 += c[i];
                    carry2 -= y[i - whole_add_shift];

                    c[i] = (uint)carry2;
                    carry2 >>= 32;

                    carry -= c[i - whole_add_shift];

                    z[i] = (uint)carry;
                    carry >>= 32;
                }
            }
            else
            {
                uint save_z = 0, save_c = 0, save_y = 0;
                uint word_y, word_c;

                for (i = whole_add_shift; i <= length; i++)
                {
                    word_x = tmp[i - whole_add_shift];
                    tmp_int = (word_x << remainder_shift) | (save_z >> -remainder_shift);

                    save_z = word_x;

                    carry += z[i];
                    carry -= tmp_int;

                    word_y = y[i - whole_add_shift];
                    word_c = (word_y << remainder_shift) | (save_y >> -remainder_shift);
                    save_y = word_y;

                    carry2 += c[i];
                    carry2 -= word_c;
                    c[i] = (uint)carry2;
                    carry2 >>= 32;

                    word_c = c[i - whole_add_shift];
                    tmp_int = (word_c << remainder_shift) | (save_c >> -remainder_shift);
                    save_c = word_c;

                    carry -= tmp_int;
                    z[i] = (uint)carry;
                    carry >>= 32;
                }
            }
        }
    }

    /// <summary>
    /// Subtracts c &lt;&lt; shift from z and tmp &lt;&lt; shift from y, each with its own signed
    /// borrow chain over words whole_add_shift to length. Words below that range are unchanged.
    /// </summary>
    internal static void SubtractShiftedPair(int length, int shift, uint[] z, uint[] y, uint[] c, uint[] tmp)
    {
        uint save_y, tmp_int;
        int i, whole_add_shift = shift >> 5, remainder_shift = shift & 31;
        long carry;
        long carry2;

        carry = 0;
        carry2 = 0;

        if (remainder_shift == 0)
        {
            for (i = whole_add_shift; i <= length; i++)
            {
                carry += z[i];
                carry2 += y[i];

                carry -= c[i - whole_add_shift];
                carry2 -= tmp[i - whole_add_shift];

                z[i] = (uint)carry;
                carry >>= 32;
                y[i] = (uint)carry2;
                carry2 >>= 32;
            }
        }
        else
        {
            uint save_x = 0, save_c = 0;
            uint word_y, word_y2;

            for (i = whole_add_shift; i <= length; i++)
            {
                word_y = c[i - whole_add_shift];
                word_y2 = tmp[i - whole_add_shift];
                tmp_int = (word_y << remainder_shift) | (save_x >> -remainder_shift);
                save_y = (word_y2 << remainder_shift) | (save_c >> -remainder_shift);
                save_x = word_y;
                save_c = word_y2;

                carry += z[i];
                carry2 += y[i];

                carry -= tmp_int;
                carry2 -= save_y;

                z[i] = (uint)carry;
                carry >>= 32;
                y[i] = (uint)carry2;
                carry2 >>= 32;
            }
        }
    }

    /// <summary>
    /// Exchanges only the two references held by the callers' variables and leaves the array
    /// contents untouched, so two buffers can trade roles without copying.
    /// </summary>
    internal static void SwapArrays(ref uint[] x, ref uint[] y)
    {
        uint[] save;

        save = x;
        x = y;
        y = save;
    }
}
