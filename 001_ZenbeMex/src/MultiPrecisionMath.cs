/*
 * Performs in-place arithmetic on arrays of 32-bit words, with word 0 least significant and last
 * naming the top word handled. Carries or borrows run word by word through a 64-bit accumulator,
 * and any carry out of the top word is dropped, so results are modulo 2^(32*(last+1)). A shift is
 * split into a word offset (shift >> 5) and a bit offset (shift & 31), and words below the word
 * offset are left untouched. The shifted add and subtract routines update two arrays per call.
 */
using System;

internal static class MultiPrecisionMath
{
    /// <summary>
    /// Computes value += addend &lt;&lt; shift and target += (old value &lt;&lt; shift) + (new
    /// value &lt;&lt; shift). Each word of value is rewritten before the matching target word, so
    /// the new value is ready as the loop reaches it. Example with shift 0 and one word: target 10,
    /// value 5 and addend 3 give value 8 and target 10 + 5 + 8 = 23.
    /// </summary>
    internal static void AddShifted(int last, int shift, uint[] target, uint[] addend, uint[] value, uint[] buffer)
    {
        ulong targetCarry;
        ulong valueCarry = 0;
        targetCarry = 0;
        if (shift == 0)
        {
            for (int i = 0; i <= last; i++)
            {
                uint word = value[i];
                targetCarry += target[i];
                targetCarry += word;
                valueCarry += word;
                valueCarry += addend[i];

                word = (uint)valueCarry;
                valueCarry >>= 32;

                value[i] = word;
                targetCarry += word;

                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        if (shift < 32)
        {
            uint previousValue = 0, previousNewValue = 0, previousAddend = 0;
            for (int i = 0; i <= last; i++)
            {
                uint word = value[i];
                // Shifting a uint by -shift shifts by 32 - shift, since C# uses only the low five
                // bits of the count; this brings in the top bits of the previous word, or zero for
                // word 0. With shift 1, value 1 and addend 1, value becomes 1 + 2 = 3 and target
                // gains 2 + 6 = 8.
                uint shiftedValue = (word << shift) | (previousValue >> -shift);
                previousValue = word;
                targetCarry += target[i];
                targetCarry += shiftedValue;

                uint addendWord = addend[i];
                uint shiftedAddend = (addendWord << shift) | (previousAddend >> -shift);
                previousAddend = addendWord;
                valueCarry += word;
                valueCarry += shiftedAddend;

                word = (uint)valueCarry;
                valueCarry >>= 32;

                value[i] = word;

                uint shiftedNewValue = (word << shift) | (previousNewValue >> -shift);
                previousNewValue = word;
                targetCarry += shiftedNewValue;

                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        // From here shift is at least 32, so word i needs value word i - wordShift. That word lies
        // below i and may already be overwritten, so the old words are saved first. Words 0 to
        // last - 1 cover every index read, as wordShift is at least 1, and buffer must hold that
        // many words.
        System.Array.Copy(value, 0, buffer, 0, last);

        int wordShift = shift >> 5;
        int bitShift = shift & 31;

        if (bitShift == 0)
        {
            for (int i = wordShift; i <= last; i++)
            {
                targetCarry += target[i];
                targetCarry += buffer[i - wordShift];
                valueCarry += value[i];
                valueCarry += addend[i - wordShift];

                value[i] = (uint)valueCarry;
                valueCarry >>= 32;

                // Word i - wordShift of value is already updated or, below wordShift, unchanged,
                // so this adds the new value shifted.
                targetCarry += value[i - wordShift];
                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        uint previousOld = 0, previousNew = 0, previousAddendWord = 0;
        for (int i = wordShift; i <= last; i++)
        {
            uint oldWord = buffer[i - wordShift];
            uint shiftedOld = (oldWord << bitShift) | (previousOld >> -bitShift);
            previousOld = oldWord;
            targetCarry += target[i];
            targetCarry += shiftedOld;

            uint addendWord = addend[i - wordShift];
            uint shiftedAddend = (addendWord << bitShift) | (previousAddendWord >> -bitShift);
            previousAddendWord = addendWord;
            valueCarry += value[i];
            valueCarry += shiftedAddend;

            value[i] = (uint)valueCarry;
            valueCarry >>= 32;

            uint newWord = value[i - wordShift];
            uint shiftedNew = (newWord << bitShift) | (previousNew >> -bitShift);
            previousNew = newWord;
            targetCarry += shiftedNew;

            target[i] = (uint)targetCarry;
            targetCarry >>= 32;
        }
    }

    /// <summary>
    /// Adds firstAddend &lt;&lt; shift into first and secondAddend &lt;&lt; shift into second in
    /// one pass, each with its own carry. Example: shift 32, last 1, first [7, 1] and firstAddend
    /// [2, 0] give [7, 3].
    /// </summary>
    internal static void AddShiftedPair(int last, int shift, uint[] first, uint[] second, uint[] firstAddend, uint[] secondAddend)
    {
        int wordShift = shift >> 5;
        int bitShift = shift & 31;
        ulong firstCarry, secondCarry;
        firstCarry = 0;
        secondCarry = 0;

        if (bitShift == 0)
        {
            for (int i = wordShift; i <= last; i++)
            {
                firstCarry += first[i];
                secondCarry += second[i];
                firstCarry += firstAddend[i - wordShift];
                secondCarry += secondAddend[i - wordShift];

                first[i] = (uint)firstCarry;
                firstCarry >>= 32;
                second[i] = (uint)secondCarry;
                secondCarry >>= 32;
            }

            return;
        }

        {
            uint previousFirst = 0, previousSecond = 0;

            for (int i = wordShift; i <= last; i++)
            {
                uint firstWord = firstAddend[i - wordShift];
                uint secondWord = secondAddend[i - wordShift];

                uint shiftedFirst = (firstWord << bitShift) | (previousFirst >> -bitShift);
                uint shiftedSecond = (secondWord << bitShift) | (previousSecond >> -bitShift);
                previousFirst = firstWord;
                previousSecond = secondWord;

                firstCarry += first[i];
                secondCarry += second[i];

                firstCarry += shiftedFirst;
                secondCarry += shiftedSecond;

                first[i] = (uint)firstCarry;
                firstCarry >>= 32;
                second[i] = (uint)secondCarry;
                secondCarry >>= 32;
            }
        }
    }
    /// <summary>
    /// Returns the two's-complement bit length without the sign bit. Top words equal to the sign
    /// fill (0 or all ones) are skipped, and the first differing word adds its significant bits.
    /// Taking LeadingZeroCount as a count of leading zero bits, [5, 0] gives 3, [0xFFFFFFFE,
    /// 0xFFFFFFFF] gives 1, and all-ones words give 0.
    /// </summary>
    internal static int GetSignedBitLength(int last, uint[] words)
    {
        int index = last;
        // An arithmetic shift of the top word as an int spreads its sign bit across all 32 bits.
        uint signWord = (uint)((int)words[index] >> 31);

        while (index > 0 && words[index] == signWord)
            index--;

        return ((index << 5) + 32 - BitOperations.LeadingZeroCount((int)(words[index] ^ signWord)));
    }
    /// <summary>
    /// Unsigned counterpart that skips zero top words, so [0, 1] gives 33 and an all-zero array
    /// gives 0 under the same reading of LeadingZeroCount.
    /// </summary>
    internal static int GetBitLength(int last, uint[] words)
    {
        int index = last;
        while (index > 0 && words[index] == 0)
            index--;

        return ((index << 5) + 32 - BitOperations.LeadingZeroCount((int)words[index]));
    }
    /// <summary>
    /// Compares as unsigned numbers from the top word down and stops at the first difference, so
    /// equal arrays give false. last must be at least 0, because words[last] is read before any
    /// test.
    /// </summary>
    internal static bool IsLess(int last, uint[] left, uint[] right)
    {
        int index = last;
        int next;
        do
        {
            if (left[index] < right[index])
                return true;
            if (left[index] > right[index])
                return false;

            next = index - 1;
            index = next;
        } while (next >= 0);

        return false;
    }

    /// <summary>
    /// Mirrors AddShifted with subtraction: value -= addend &lt;&lt; shift and target -= (old value
    /// &lt;&lt; shift) + (new value &lt;&lt; shift). Example with shift 0: target 20, value 5 and
    /// addend 3 give value 2 and target 20 - 5 - 2 = 13.
    /// </summary>
    internal static void SubtractShifted(int last, int shift, uint[] target, uint[] addend, uint[] value, uint[] buffer)
    {
        // Signed accumulators carry borrows: a negative sum keeps its low 32 bits as the word, and
        // the arithmetic shift by 32 leaves -1 for the next word.
        long targetCarry;
        long valueCarry = 0;
        targetCarry = 0;

        if (shift == 0)
        {
            for (int i = 0; i <= last; i++)
            {
                uint word = value[i];
                targetCarry += target[i];
                targetCarry -= word;
                valueCarry += word;
                valueCarry -= addend[i];

                word = (uint)valueCarry;
                valueCarry >>= 32;

                value[i] = word;
                targetCarry -= word;

                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        if (shift < 32)
        {
            uint previousValue = 0, previousNewValue = 0, previousAddend = 0;
            for (int i = 0; i <= last; i++)
            {
                uint word = value[i];
                uint shiftedValue = (word << shift) | (previousValue >> -shift);
                previousValue = word;
                targetCarry += target[i];
                targetCarry -= shiftedValue;

                uint addendWord = addend[i];
                uint shiftedAddend = (addendWord << shift) | (previousAddend >> -shift);
                previousAddend = addendWord;
                valueCarry += word;
                valueCarry -= shiftedAddend;

                word = (uint)valueCarry;
                valueCarry >>= 32;

                value[i] = word;

                uint shiftedNewValue = (word << shift) | (previousNewValue >> -shift);
                previousNewValue = word;
                targetCarry -= shiftedNewValue;

                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        // Old value words are saved for the same reason as in AddShifted, since value is rewritten
        // in place.
        System.Array.Copy(value, 0, buffer, 0, last);

        int wordShift = shift >> 5;
        int bitShift = shift & 31;

        if (bitShift == 0)
        {
            for (int i = wordShift; i <= last; i++)
            {
                targetCarry += target[i];
                targetCarry -= buffer[i - wordShift];
                valueCarry += value[i];
                valueCarry -= addend[i - wordShift];

                value[i] = (uint)valueCarry;
                valueCarry >>= 32;

                targetCarry -= value[i - wordShift];
                target[i] = (uint)targetCarry;
                targetCarry >>= 32;
            }

            return;
        }

        uint previousOld = 0, previousNew = 0, previousAddendWord = 0;
        for (int i = wordShift; i <= last; i++)
        {
            uint oldWord = buffer[i - wordShift];
            uint shiftedOld = (oldWord << bitShift) | (previousOld >> -bitShift);
            previousOld = oldWord;
            targetCarry += target[i];
            targetCarry -= shiftedOld;

            uint addendWord = addend[i - wordShift];
            uint shiftedAddend = (addendWord << bitShift) | (previousAddendWord >> -bitShift);
            previousAddendWord = addendWord;
            valueCarry += value[i];
            valueCarry -= shiftedAddend;

            value[i] = (uint)valueCarry;
            valueCarry >>= 32;

            uint newWord = value[i - wordShift];
            uint shiftedNew = (newWord << bitShift) | (previousNew >> -bitShift);
            previousNew = newWord;
            targetCarry -= shiftedNew;

            target[i] = (uint)targetCarry;
            targetCarry >>= 32;
        }
    }

    /// <summary>
    /// Subtracting counterpart of AddShiftedPair, borrowing through signed accumulators.
    /// </summary>
    internal static void SubtractShiftedPair(int last, int shift, uint[] first, uint[] second, uint[] firstSubtrahend, uint[] secondSubtrahend)
    {
        int wordShift = shift >> 5;
        int bitShift = shift & 31;
        long firstCarry, secondCarry;
        firstCarry = 0;
        secondCarry = 0;

        if (bitShift == 0)
        {
            for (int i = wordShift; i <= last; i++)
            {
                firstCarry += first[i];
                secondCarry += second[i];
                firstCarry -= firstSubtrahend[i - wordShift];
                secondCarry -= secondSubtrahend[i - wordShift];

                first[i] = (uint)firstCarry;
                firstCarry >>= 32;
                second[i] = (uint)secondCarry;
                secondCarry >>= 32;
            }

            return;
        }

        {
            uint previousFirst = 0, previousSecond = 0;

            for (int i = wordShift; i <= last; i++)
            {
                uint firstWord = firstSubtrahend[i - wordShift];
                uint secondWord = secondSubtrahend[i - wordShift];

                uint shiftedFirst = (firstWord << bitShift) | (previousFirst >> -bitShift);
                uint shiftedSecond = (secondWord << bitShift) | (previousSecond >> -bitShift);
                previousFirst = firstWord;
                previousSecond = secondWord;

                firstCarry += first[i];
                secondCarry += second[i];

                firstCarry -= shiftedFirst;
                secondCarry -= shiftedSecond;

                first[i] = (uint)firstCarry;
                firstCarry >>= 32;
                second[i] = (uint)secondCarry;
                secondCarry >>= 32;
            }
        }
    }
    /// <summary>
    /// Exchanges the two array references only; no words are copied.
    /// </summary>
    internal static void Swap(ref uint[] first, ref uint[] second)
    {
        uint[] temp = first;
        first = second;
        second = temp;
    }
}
