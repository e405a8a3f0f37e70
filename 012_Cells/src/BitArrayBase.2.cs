/*
 * Stores bit vectors in two forms, both filled from a slice of a bool array with element k going
 * to bit k, least significant first. ArrayBits spreads bitCount bits over an int array, bit i
 * living in words[i >> 5]. PackedBits keeps at most 32 bits in the single int packedWord, with
 * packedCount recording how many.
 */
using System.Reflection;

internal abstract class BitArrayBase : BitVectorBase
{
    [DefaultMember("Item")]
    private sealed class ArrayBits : BitArrayBase
    {
        public ArrayBits(int cap)
        {
            bitCount = cap;
            // Word count rounds up, so cap 33 gives (33 + 31) >> 5 = 2 words and cap 0 gives none.
            words = new int[cap + 31 >> 5];
        }

        internal ArrayBits(int[] bits, int cap)
        {
            bitCount = cap;
            // Keeps the caller's array reference, so changes through either side are shared.
            words = bits;
        }

        /// <summary>
        /// Reads from[index] through from[index + count - 1]; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ArrayBits(bool[] from, int index, int count)
            : this(count)
        {
            // Full words come first: count 40 fills one complete word, leaving 8 bits for the tail
            // below.
            for (int i = 0; i < bitCount >> 5; i++)
            {
                int num = 1;
                int num2 = 0;
                for (int j = 0; j < 32; j++)
                {
                    if (from[index++])
                    {
                        num2 |= num;
                    }
                    // At j = 31 the mask is the sign bit, so a stored word can be negative.
                    num <<= 1;
                }
                words[i] = num2;
            }
            // Leftover bits fill the last partial word, whose higher bits stay zero.
            if (bitCount % 32 != 0)
            {
                int num3 = 1;
                int num4 = 0;
                for (int k = 0; k < bitCount % 32; k++)
                {
                    if (from[index++])
                    {
                        num4 |= num3;
                    }
                    num3 <<= 1;
                }
                words[bitCount >> 5] = num4;
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(32);
            stringBuilder.Append(bitCount);
            stringBuilder.Append(StringPool.Lookup(-187699843));
            for (int i = 0; i < bitCount + 31 >> 5; i++)
            {
                stringBuilder.Append(StringConverter.FormatIntSpecA(words[i]));
                stringBuilder.Append(',');
            }
            // With zero bits no comma is written, so the brace overwrites the last character of
            // the pooled string.
            stringBuilder[stringBuilder.Length - 1] = '}';
            return stringBuilder.ToString();
        }
    }

    [DefaultMember("Item")]
    private sealed class PackedBits : BitArrayBase
    {
        public PackedBits(int b)
        {
            packedCount = b;
        }

        public PackedBits(bool[] from, int index, int count)
        {
            packedCount = System.Math.Min(count, 32);
            int num = 1;
            // count becomes the end index, so the loop walks index up to the original index +
            // count.
            count += index;
            while (index < count)
            {
                if (from[index])
                {
                    packedWord |= num;
                }
                num <<= 1;
                index++;
            }
        }
    }
}
