using System;
using System.Collections;
using System.Linq;
using System.Text;

using ZenviNor.CadExceptions;

/// <summary>
/// Represents a set of non-negative integers stored as bits in an array of 64-bit elements.
/// The size of the bit set is adjusted dynamically.
/// <para>
/// NOTE: This implementation is not synchronized for multithreaded access.
/// </para>
/// </summary>
internal sealed partial class BitSet2 : ICloneable
{
    /// <summary>
    /// Mask selecting the bit position within an element.
    /// </summary>
    protected internal static readonly int IndexMask = (1 << 6) - 1;

    /// <summary>
    /// Elements array.
    /// </summary>
    protected internal ulong[] words;

    /// <summary>
    /// Initializes a new instance of the IntBitSet class.
    /// A constructor intended for attaching an existing (long [ ] array) to this IntBitSet.
    /// </summary>
    /// <param name="value">An array of the long [ ] type.</param>
    public BitSet2(ulong[] value)
    {
        // The array is attached, not copied: later changes on either side show up in the other.
        this.words = value;//array of a long values that will be attached to this IntBitSet.
    }

    /// <summary>
    /// Initializes a new instance of the IntBitSet class.
    /// The constructor of the IntBitSet class, which is intended to make a IntBitSet instance from an existing List.
    /// </summary>
    /// <param name="value">A list whose elements will be used to instantiate the IntBitSet instance.</param>
    public BitSet2(IList value)
        : this(64)
    {
        for (int i = 0; i < value.Count; i++)
        {
            // Every list item must be a boxed int; other types make the cast throw.
            int el = (int)value[i];
            this.Set(el);
        }
    }

    /// <summary>
    /// Initializes a new instance of the IntBitSet class.
    /// Implements the <code>IntBitSet()</code> constructor. A bit set is created with the specified initial size of elements expressed as
    /// integers. The initial size is rounded up to the closest 64 integer (element size), as the IntBitSet grows
    /// in 64-integer (element size) chunks.
    /// </summary>
    /// <param name="value">
    /// The desired initial size of elements of the <tt>IntBitSet</tt> in
    /// </param>
    public BitSet2(int value)
    {
        // Rounds up to whole 64-bit words, e.g. 65 gives ((64 >> 6) + 1) = 2 words; 0 gives 0
        // words.
        this.words = new ulong[((value - 1) >> 6) + 1];
    }

    /// <summary>
    /// Creates a bit set of passed elements.
    /// </summary>
    /// <param name="element">Element to insert into the set.</param>
    /// <returns>Created bit set with all the passed elements.</returns>
    public static BitSet2 Of(int element)
    {
        int maxElem = element;
        // Sized so the element fits without growing; elements must be non-negative.
        BitSet2 b = new BitSet2(maxElem + 1);
        b.Set(element);

        return b;
    }

    /// <summary>
    /// Creates a bit set of passed elements.
    /// </summary>
    /// <param name="first">First element to be inserted into the set</param>
    /// <param name="second">Second element to be inserted into the set</param>
    public static BitSet2 Of(int first, int second)
    {
        int maxElem = first;
        int b = second;
        BitSet2 c = new BitSet2(Math.Max(maxElem, b) + 1);

        c.Set(first);
        c.Set(second);

        return c;
    }

    /// <summary>
    /// Creates a bitset of the passed elements.
    /// </summary>
    /// <param name="first">First element to be inserted into the set</param>
    /// <param name="second">Second element to be inserted into the set</param>
    /// <param name="third">Third element to be inserted into the set</param>
    /// <returns>Created bitset with all elements.</returns>
    public static BitSet2 Of(int first, int second, int third)
    {
        BitSet2 bitset = new BitSet2();
        bitset.Set(first);
        bitset.Set(second);
        bitset.Set(third);
        return bitset;
    }

    /// <summary>
    /// Creates a bitset of the passed elements.
    /// </summary>
    /// <param name="first">First element of the set</param>
    /// <param name="second">Second element of the set</param>
    /// <param name="third">Third element of the set</param>
    /// <param name="fourth">Fourth element of the set</param>
    public static BitSet2 Of(int first, int second, int third, int fourth)
    {
        BitSet2 bitset = new BitSet2();
        bitset.Set(first);
        bitset.Set(second);
        bitset.Set(third);
        bitset.Set(fourth);
        return bitset;
    }

    /// <summary>
    /// Returns a new IntBitSet holding the elements of <tt>this</tt> IntBitSet and of <tt>that</tt> IntBitSet.
    /// </summary>
    /// <param name="value">Another IntBitSet whose elements will be added to the copy of this IntBitSet.</param>
    public BitSet2 Union(BitSet2 value)
    {
        if (value == null)
        {
            // Returns this instance itself, not a copy, so changing the result also changes this
            // set.
            return this;
        }

        BitSet2 a = (BitSet2)this.Clone();
        a.AddAll(value);
        return a;
    }

    /// <summary> 
    /// Sets the bit at a specified index.
    /// </summary>
    /// <param name="index">Element index</param>
    public void Set(int index)
    {
        // Index must be non-negative; a negative index gives a negative word number and the array
        // access throws.
        int wordNum = WordIndex(index);
        if (wordNum >= this.words.Length)
        {
            // Grows before the write, so the word at wordNum always exists afterwards.
            this.EnsureCapacity(index);
        }

        this.words[wordNum] |= BitMask(index);
    }

    /// <summary>
    /// Expands the bit set if more bits are needed 
    /// </summary>
    /// <param name="index">Element index</param>
    public void EnsureCapacity(int index)
    {
        // At least doubles the word count, so repeated Sets grow in amortized steps; from 0 words
        // it takes exactly the words needed.
        ulong[] res = new ulong[Math.Max(this.words.Length << 1, RequiredWords(index))];
        Array.Copy(this.words, 0, res, 0, this.words.Length);
        this.words = res;
    }

    /// <summary>
    /// Adds all the elements from the specified IntBitSet to this IntBitSet
    /// </summary>
    /// <param name="value">An IntBitSet, where the source of the new elements will be taken from.</param>
    public void AddAll(BitSet2 value)
    {
        if (value == null)
        {
            return;
        }
        if (value.words.Length > this.words.Length) //increase the size of this BitArray
        {
            // Growing first makes Min below equal value's length, so every word of value is
            // merged.
            this.Resize(value.words.Length);
        }

        for (int i = Math.Min(this.words.Length, value.words.Length) - 1; i >= 0; i--)
        {
            this.words[i] |= value.words[i];
        }
    }

    /// <summary>
    /// Checks if this IntBitSet is empty
    /// </summary>
    /// <returns>A boolean indicating the interim result.</returns>
    public bool IsEmpty()
    {
        for (int i = this.words.Length - 1; i >= 0; i--)
        {
            if (this.words[i] != 0L)
            {
                return false;
            }
        }
        return true;
    }

    
    /// <summary> 
    /// Clone this IntBitSet. 
    /// </summary>
    /// <returns>A clone of this IntBitSet.</returns>
    public object Clone()
    {
        try
        {
            BitSet2 t = (BitSet2)this.MemberwiseClone();
            // Words are copied into a new array so the clone and the original do not share bits.
            t.words = new ulong[this.words.Length];
            Array.Copy(this.words, 0, t.words, 0, this.words.Length);

            return t;
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923330471), ex);
        }
    }

    /// <summary>
    /// Returns the number of bits that are enabled in this IntBitSet.
    /// </summary>
    /// <returns>The number of bits that are enabled in this IntBitSet.</returns>
    public int Cardinality()
    {
        int res = 0;
        for (int i = this.words.Length - 1; i >= 0; --i)
        {
            ulong bits = this.words[i];
            // Zero words are skipped; each other word is tested bit by bit, 64 checks.
            if (bits != 0)
                for (int j = 63; j >= 0; j--)
                    if ((bits & (1UL << j)) != 0)
                        res++;
        }
        return res;
    }

    /// <summary>
    /// Checks if this IntBitSet contains the specified bit
    /// </summary>
    /// <param name="index">This bit index</param>
    /// <returns>A boolean result.</returns>
    public bool Get(int index)
    {
        // Negative and out-of-range indexes read as unset instead of throwing.
        if (index < 0)
        {
            return false;
        }
        int wordNum = WordIndex(index);
        if (wordNum >= this.words.Length)
        {
            return false;
        }

        return (this.words[wordNum] & BitMask(index)) != 0;
    }

    /// <summary>
    /// Removes the specified bit from this IntBitSet
    /// </summary>
    /// <param name="index">The index of a bit to be removed.</param>
    public void Clear(int index)
    {
        int wordNum = WordIndex(index);
        // Clearing past the end is a no-op, since those bits already read as unset.
        if (wordNum < this.words.Length)
        {
            this.words[wordNum] &= ~BitMask(index);
        }
    }

    /// <summary>
    /// Returns size of this IntBitSet in bits
    /// </summary>
    /// <returns>Number of bits that can be stored in this IntBitSet.</returns>
    public int BitLength()
    {
        // Capacity, not the highest set bit: e.g. 2 words give 128.
        return this.words.Length << 6;
    }

    /// <summary>
    /// Returns size of this IntBitSet in elements
    /// </summary>
    /// <returns>Number of elements that can be stored in this IntBitSet.</returns>
    public int WordCount()
    {
        return this.words.Length;
    }

    /// <summary>
    /// Returns an array with enabled bits.
    /// </summary>
    /// <returns>
    /// An integer array of the enabled bits in this IntBitSet.
    /// </returns>
    public int[] ToIndexArray()
    {
        int[] result = new int[this.Cardinality()];
        int counter = 0;
        // Indexes come out in ascending order.
        for (int index = 0; index < this.words.Length << 6; index++)
        {
            if (this.Get(index))
            {
                result[counter++] = index;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the long array.
    /// </summary>
    /// <returns>
    /// The long array that represent this IntBitSet backstage.
    /// </returns>
    public ulong[] GetWords()
    {
        // Returns the live array; writes to it change this set.
        return this.words;
    }

    /// <summary>
    /// Given a bit index, return element index.
    /// </summary>
    /// <param name="index">Bit index.</param>
    /// <returns>Corresponding element index.</returns>
    private static int WordIndex(int index)
    {
        return index >> 6;
    }

    /// <summary>
    /// Returns a string representation of this bit set. For every index
    /// for which this <code>IntBitSet</code> contains a bit in the set
    /// state, the decimal representation of that index is included in
    /// the result.
    /// </summary>
    /// <returns>a string representation of this bit set.</returns>
    public override String ToString()
    {
        return this.Format(null);
    }
    
    /// <summary>
    /// Returns a string representation of this set using passed names for bit indexes.
    /// For every index for which this IntBitSet contains a bit in the set
    /// state, the string passed in aString (used to resolve bit index to name) at the specified index is included in
    /// the result.
    /// </summary>
    /// <param name="value">A strings array to build friendly names.</param>
    /// <returns>String representation of IntBitSet with bit names.</returns>
    public string Format(string[] value)
    {
        StringBuilder b = new StringBuilder();
        // The separator text comes from the resource table.
        string sep = ResourceStrings2.GetString(-923330500), abbr;
        bool start = false;
        b.Append('{');

        for (int i = 0; i < this.words.Length << 6; i++)
        {
            if (this.Get(i))
            {
                //if it is the first element to be displayed, 
                //the start flag is false, so we won't add the separator before it.
                if ((i > 0) & start)
                {
                    b.Append(sep);
                }

                if (value != null)
                {
                    // Names are looked up by bit index, so the array must be longer than the
                    // highest set index.
                    b.Append(value[i]);
                }
                else
                {
                    b.Append(i);
                }
                start = true;
            }

        }
        b.Append('}');
        return b.ToString();
    }

    /// <summary>
    /// compares this set with the given object
    /// </summary>
    public override bool Equals(object value)
    {
        if ((value == null) | !(value is BitSet2))
        {
            return false;
        }

        // Sets with different word counts can be equal: words past the shorter length must all be
        // zero.
        BitSet2 v1 = this, v2 = (BitSet2)value;
        int v1Len = v1.words.Length, v2Len = v2.words.Length;
        int min = Math.Min(v1Len, v2Len);

        //While comparing, we take only those indexes, that are present in both the compared sets
        //if one set is bigger then the other, we consider remaining bits equal to zero.
        for (int i = 0; i < min; i++)
        {
            if (v1.words[i] != v2.words[i])
            {
                return false;
            }
        }
        //if lengths of the bit sets are not the same
        if (v1Len > min)
        {
            for (int i = min; i < v1Len; i++)
            {
                if (v1.words[i] != 0L)
                {
                    return false;
                }
            }
        }
        else if (v2Len > min)
        {
            for (int i = min; i < v2Len; i++)
            {
                if (v2.words[i] != 0L)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Given a bit index, return its mask within the element.
    /// </summary>
    /// <param name="index">Bit index.</param>
    /// <returns> Mask for this bit</returns>
    private static ulong BitMask(int index)
    {
        //Make the index NO bigger than the number of bits in an element
        int wordNum = index & IndexMask;
        // Only the low six bits pick the bit within a word, e.g. index 70 gives word 1, bit 6.
        return (ulong)(1L << wordNum);
    }

    /// <summary>
    /// Expands the bit set if more bits are needed 
    /// </summary>
    /// <param name="value">The size interim value.</param>
    private void Resize(int value)
    {
        // Can also shrink: with a smaller value only the first value words are kept and higher
        // bits are lost.
        ulong[] newValues = new ulong[value];
        int newLen = Math.Min(value, this.words.Length);
        Array.Copy(this.words, 0, newValues, 0, newLen);
        this.words = newValues;
    }

    /// <summary>
    /// Given a bit index, return the number of elements needed to hold it.
    /// </summary>
    /// <param name="index">Bit index.</param>
    /// <returns>Number of elements needed.</returns>
    private static int RequiredWords(int index)
    {
        // e.g. index 63 needs 1 word, index 64 needs 2.
        return (index >> 6) + 1;
    }
}
