/*
 * A growable bit set: bit i lives in word i >> 6 of a ulong array, at position i & 63. Set grows
 * the array on demand, while Contains and Unset treat indices past the end as clear. Equals
 * ignores trailing zero words, so sets with different array lengths can compare equal. Or returns
 * a new set and leaves both inputs alone, whereas UnionWith changes this one; the ulong[]
 * constructor and GetWords share the caller's array rather than copying it.
 */
using System;
using System.Collections;

namespace SelneNo
{
    internal sealed partial class Diagnostics2 : ICloneable
    {
        /// <summary>
        /// All the bits are stored in an ulong array;
        /// </summary>
        protected internal ulong[] words;

        /// <summary>
        /// Mask value for 64-bit bitmap
        /// </summary>
        protected internal static readonly int BitIndexMask = 63;

        /// <summary>
        /// Initializes a new instance of the <see cref="Diagnostics2" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Diagnostics2(ulong[] value)
        {
            this.words = value;
        }

        /// <summary>
        /// Starts with one 64-bit word and sets each listed index; elements must be boxed ints,
        /// since the unboxing cast throws InvalidCastException for any other type.
        /// </summary>
        public Diagnostics2(IList bits) : this(64)
        {
            for (int i = 0; i < bits.Count; i++)
            {
                int idx = (int)bits[i];
                this.Set(idx);
            }
        }

        /// <summary>
        /// Construct a bit set of the specific size (i.e. number of bits)
        /// </summary>
        /// <param name="bits">The bits.</param>
        public Diagnostics2(int bits)
        {
            // Rounds up to whole words: 64 bits gives 1 word, 65 gives 2, and 0 gives an empty
            // array.
            this.words = new ulong[((bits - 1) >> 6) + 1];
        }

        /// <summary>
        /// Create a bit set by the bit
        /// </summary>
        /// <param name="bit">The bit.</param>
        /// <returns>The bit set.</returns>
        public static Diagnostics2 Create(int bit)
        {
            int max = bit;
            // Sized to exactly cover the bit, e.g. bit 70 needs 71 bits, hence 2 words.
            Diagnostics2 result = new Diagnostics2(max + 1);
            result.Set(bit);
            return result;
        }

        /// <summary>
        /// Create a bit set by two bits
        /// </summary>
        /// <param name="bit1">The bit1.</param>
        /// <param name="bit2">The bit2.</param>
        /// <returns>The bit set.</returns>
        public static Diagnostics2 Create(int bit1, int bit2)
        {
            // The larger index decides the size, so both Set calls fit without growing.
            int max = Math.Max(bit1, bit2);
            Diagnostics2 result = new Diagnostics2(max + 1);
            result.Set(bit1);
            result.Set(bit2);
            return result;
        }

        public static Diagnostics2 Create(int bit1, int bit2, int bit3)
        {
            // Unlike the smaller overloads this does not pre-size from the largest index; each Set
            // grows the array when its word lies past the end.
            Diagnostics2 result = new Diagnostics2();
            result.Set(bit1);
            result.Set(bit2);
            result.Set(bit3);
            return result;
        }

        public static Diagnostics2 Create(int bit1, int bit2, int bit3, int bit4)
        {
            Diagnostics2 result = new Diagnostics2();
            result.Set(bit1);
            result.Set(bit2);
            result.Set(bit3);
            result.Set(bit4);
            return result;
        }

        public Diagnostics2 Or(Diagnostics2 other)
        {
            // With null the same instance comes back, not a copy, so later changes to the result
            // also change this set.
            if (other == null)
                return this;

            // Cloning first keeps this set unchanged; the union is applied only to the copy.
            Diagnostics2 result = (Diagnostics2) this.Clone();
            result.UnionWith(other);
            return result;
        }

        public void Set(int bitIndex)
        {
            // A negative index yields a negative word index, so the array access below throws
            // IndexOutOfRangeException.
            int idx = GetWordIndex(bitIndex);
            // Growth example: with one word, bit 200 falls in word 3, and EnsureCapacity allocates
            // max(2, 4) = 4 words.
            if (idx >= this.words.Length)
                this.EnsureCapacity(bitIndex);

            this.words[idx] |= GetBitMask(bitIndex);
        }

        public void EnsureCapacity(int idx)
        {
            // Takes a bit index and always reallocates, to double the length or to the word
            // holding idx, whichever is larger; existing words are copied to the front.
            ulong[] newBits = new ulong[Math.Max(this.words.Length << 1, GetWordLength(idx))];
            Array.Copy(this.words, 0, newBits, 0, this.words.Length);
            this.words = newBits;
        }

        public void UnionWith(Diagnostics2 other)
        {
            if (other == null)
                return;

            // Growing first makes this array at least as long as other's, so the loop below covers
            // every word of other.
            if (other.words.Length > this.words.Length)
                this.Extend(other.words.Length);

            for (int i = Math.Min(this.words.Length, other.words.Length) - 1; i >= 0; i--)
                this.words[i] |= other.words[i];
        }

        public bool IsEmpty()
        {
            // A set with no words, or only zero words, counts as empty.
            for (int i = this.words.Length - 1; i >= 0; i--)
            {
                if (words[i] != 0L)
                {
                    return false;
                }
            }

            return true;
        }

        public object Clone()
        {
            try
            {
                // MemberwiseClone shares the words array, so the copy gets its own array and later
                // changes to either set stay separate.
                Diagnostics2 result = (Diagnostics2) MemberwiseClone();
                result.words = new ulong[words.Length];

                Array.Copy(this.words, 0, result.words, 0, this.words.Length);

                return result;
            }
            catch (System.Exception e)
            {
                // Any failure during cloning is rethrown as InvalidOperationException, with the
                // original as the inner exception.
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312691250), e);
            }
        }

        /// <summary>
        /// Number of bits set
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int Cardinality()
        {
            int c = 0;
            for (int idx = words.Length - 1; idx >= 0; idx--)
            {
                ulong rightLong = words[idx];
                // Zero words are skipped; in the others, all 64 positions are tested one by one.
                if (rightLong != 0)
                {
                    for (int i = BitIndexMask; i >= 0; i--)
                    {
                        if ((rightLong & (1UL << i)) != 0)
                            c++;
                    }
                }
            }

            return c;
        }

        /// <summary>
        /// Whether the bit is on
        /// </summary>
        /// <param name="bitIndex">Index of the bit.</param>
        /// <returns><c>true</c> if [contains] [the specified bit index]; otherwise, <c>false</c>.</returns>
        public bool Contains(int bitIndex)
        {
            if (bitIndex < 0)
                return false;

            int idx = GetWordIndex(bitIndex);
            // Bits beyond the array are reported clear rather than throwing.
            if (idx >= this.words.Length)
                return false;

            return (this.words[idx] & GetBitMask(bitIndex)) != 0;
        }

        /// <summary>
        /// Clear bit
        /// </summary>
        /// <param name="index">The index.</param>
        public void Unset(int index)
        {
            int idx = GetWordIndex(index);
            // There is nothing to clear past the end, so the array never grows here; a negative
            // index still throws.
            if (idx >= this.words.Length)
                return;

            this.words[idx] &= ~GetBitMask(index);
        }

        public int Capacity()
        {
            // Bits the current array can hold, e.g. 2 words give 128; this is not the number of
            // set bits.
            return words.Length << 6;
        }

        public int GetWordCount()
        {
            return this.words.Length;
        }

        public int[] ToIndices()
        {
            // Sized by Cardinality and filled by an upward scan, so indices come out ascending
            // with no spare slots.
            var indices = new int[Cardinality()];
            var c = 0;
            for (var i = 0; i < words.Length << 6; i++)
            {
                if (Contains(i))
                {
                    indices[c++] = i;
                }
            }

            return indices;
        }

        public ulong[] GetWords()
        {
            // Returns the live array: writes to it change the set, and a later growth swaps in a
            // new array that this reference will not see.
            return this.words;
        }

        /// <summary>
        /// Gets the index of the word holding the bit.
        /// </summary>
        /// <param name="bitIndex">Index of the bit.</param>
        /// <returns>System.Int32.</returns>
        private static int GetWordIndex(int bitIndex)
        {
            return bitIndex >> 6;
        }

        public override string ToString()
        {
            return this.Format(null);
        }

        public string Format(string[] bitNames)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string seperator = StringDecoder.DecodeString(312692183);
            // isFirst becomes true once the first element is written, and from then on a separator
            // goes before each further one; bits 1 and 5 give {1, separator, 5}, and an empty set
            // gives {}.
            bool isFirst = false;
            sb.Append('{');
            for (int i = 0; i < this.words.Length << 6; i++)
            {
                if (Contains(i))
                {
                    if (i > 0 && isFirst)
                    {
                        sb.Append(seperator);
                    }

                    if (bitNames != null)
                    {
                        // bitNames is indexed by bit index, so it needs an entry for every set
                        // bit.
                        sb.Append(bitNames[i]);
                    }
                    else
                    {
                        sb.Append(i);
                    }

                    isFirst = true;
                }
            }

            sb.Append('}');
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            Diagnostics2 other = obj as Diagnostics2;

            if (obj == null || other == null)
                return false;

            // Compares the shared words, then requires every extra word of the longer array to be
            // zero, so a set holding the single word 5 equals one holding the words 5 and 0.
            int minLength = Math.Min(this.words.Length, other.words.Length);

            for (int i = 0; i < minLength; i++)
            {
                if (this.words[i] != other.words[i])
                {
                    return false;
                }
            }

            if (this.words.Length > minLength)
            {
                for (int i = minLength; i < this.words.Length; i++)
                {
                    if (this.words[i] != 0L)
                    {
                        return false;
                    }
                }
            }
            else if (other.words.Length > minLength)
            {
                for (int i = minLength; i < other.words.Length; i++)
                {
                    if (other.words[i] != 0L)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the bit index mask.
        /// </summary>
        /// <param name="bitIndex">Index of the bit.</param>
        /// <returns>System.UInt64.</returns>
        private static ulong GetBitMask(int bitIndex)
        {
            // Keeps the position within the word, e.g. bit 70 maps to bit 6 of word 1.
            int i = bitIndex & BitIndexMask;
            return 1UL << i;
        }

        /// <summary>
        /// Extend the bits
        /// </summary>
        /// <param name="length">The length.</param>
        private void Extend(int length)
        {
            // A shorter length drops the high words; UnionWith calls this only to lengthen.
            ulong[] newBits = new ulong[length];
            int minLength = Math.Min(length, words.Length);
            Array.Copy(this.words, 0, newBits, 0, minLength);
            this.words = newBits;
        }

        /// <summary>
        /// Gets the number of words needed to hold the bit.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <returns>System.Int32.</returns>
        private static int GetWordLength(int idx)
        {
            // Words needed to reach bit idx: 63 needs 1, and 64 needs 2.
            return (idx >> 6) + 1;
        }
    }
}
