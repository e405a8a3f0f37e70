/*
 * Provides a growable list of chars that keeps an array plus a separate count, where only the
 * first count slots are live and the rest is spare capacity. Capacity grows by doubling, and
 * removals zero the slots they vacate. A second class draws random big numbers from a
 * GenerationContext, retrying until SignedRunCodec.SumRuns of the result reaches a quarter of a
 * bit length. Both the bit sizes and the modulus used by Reduce come from that context.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class CharList
{
    /// <summary>
    /// Backing buffer whose length is the capacity; slots at or beyond count hold no live data.
    /// </summary>
    private char[] items;

    private int count;

    /// <summary>
    /// Never assigned in this class, so it holds '\0' and is written into vacated slots.
    /// </summary>
    private static char defaultChar;

    /// <summary>
    /// Shared zero-length buffer used by every empty list, so empty lists allocate nothing until
    /// the first add.
    /// </summary>
    private static readonly char[] EmptyItems = new char[0];

    public CharList()
    {
        items = EmptyItems;
    }

    public CharList(int capacity)
    {
        ArgumentGuard.byjm(capacity, "capacity");
        items = new char[capacity];
    }

    public CharList(char[] array)
        : this(array, true)
    {
    }

    /// <summary>
    /// With copy false the list adopts the caller's array, so writes through either one are visible
    /// to the other until growth replaces the buffer. Count starts at the full array length.
    /// </summary>
    public CharList(char[] array, bool copy)
    {
        ArgumentGuard.byjl(array, "array");
        count = array.Length;
        if (copy)
        {
            items = new char[count];
            array.CopyTo(items, 0);
        }
        else
        {
            items = array;
        }
    }

    /// <summary>
    /// ToArray returns an exact-size copy, so the new list's capacity equals the source's count and
    /// the two never share storage.
    /// </summary>
    public CharList(CharList chars)
    {
        ArgumentGuard.byjl(chars, "chars");
        items = chars.ToArray();
        count = chars.count;
    }

    /// <summary>
    /// Starts with room for 16 chars, so the first 16 adds do not reallocate.
    /// </summary>
    public static CharList Create()
    {
        return new CharList(16);
    }

    public void Add(char value)
    {
        EnsureCapacity(count + 1);
        items[count++] = value;
    }

    public void AddRange(char[] chars)
    {
        Insert(count, chars);
    }

    public void AddRange(CharList chars)
    {
        Insert(count, chars);
    }

    /// <summary>
    /// This overload searches through ArrayHelper.craj, while FirstIndexOf and the other IndexOf
    /// overloads use Array.IndexOf. Both return positions relative to the start of the list.
    /// </summary>
    public int IndexOf(char value)
    {
        return IndexOfRange(0, count, value);
    }

    public int IndexOfRange(int startIndex, int length, char value)
    {
        CheckRange(startIndex, length);
        return ArrayHelper.craj(items, startIndex, length, value);
    }

    private void CheckIndex(int index)
    {
        ArgumentGuard.byjl(index, 0, count - 1, "index");
    }

    private void CheckInsertIndex(int index)
    {
        ArgumentGuard.byjl(index, 0, count, "index");
    }

    private void CheckRange(int startIndex, int length)
    {
        ArgumentGuard.byjm(startIndex, "index");
        ArgumentGuard.byjm(length, "length");
        if (startIndex + length > count)
        {
            throw new ArgumentException("startIndex + length > Count");
        }
    }

    /// <summary>
    /// Only live slots are zeroed; the capacity is kept.
    /// </summary>
    public void Clear()
    {
        Array.Clear(items, 0, count);
        count = 0;
    }

    /// <summary>
    /// The empty-list shortcut avoids the range check path and returns false directly.
    /// </summary>
    public bool Contains(char value)
    {
        if (count == 0)
        {
            return false;
        }

        return FirstIndexOf(value) >= 0;
    }

    public void CopyTo(char[] array)
    {
        CopyTo(array, 0);
    }

    public void CopyTo(char[] array, int arrayIndex)
    {
        Array.Copy(items, 0, array, arrayIndex, count);
    }

    public void CopyTo(int index, char[] array, int arrayIndex, int length)
    {
        CheckRange(index, length);
        Array.Copy(items, index, array, arrayIndex, length);
    }

    private void EnsureCapacity(int minimum)
    {
        if (items.Length >= minimum)
        {
            return;
        }

        // Growth doubles the capacity, or starts at 4 from empty, but never goes below the
        // requested minimum. For example, a capacity of 4 with a minimum of 10 doubles to 8, which
        // is too small, so the capacity becomes 10.
        int newCapacity = items.Length == 0 ? 4 : items.Length * 2;
        if (newCapacity < minimum)
        {
            newCapacity = minimum;
        }

        SetCapacity(newCapacity);
    }

    /// <summary>
    /// The result gets an exact capacity of length and its own copy of the chars.
    /// </summary>
    public CharList GetRange(int index, int length)
    {
        CheckRange(index, length);
        CharList range = new CharList(length);
        Array.Copy(items, index, range.items, 0, length);
        range.count = length;
        return range;
    }

    public int FirstIndexOf(char value)
    {
        return IndexOf(value, 0);
    }

    /// <summary>
    /// The search window runs from startIndex to the end of the list, so startIndex equal to count
    /// searches zero chars.
    /// </summary>
    public int IndexOf(char value, int startIndex)
    {
        return IndexOf(value, startIndex, count - startIndex);
    }

    public int IndexOf(char value, int startIndex, int length)
    {
        CheckRange(startIndex, length);
        return Array.IndexOf(items, value, startIndex, length);
    }

    public void Insert(int index, char value)
    {
        CheckInsertIndex(index);
        EnsureCapacity(count + 1);
        if (index < count)
        {
            // Shifts the tail right by one to open the slot. For "abc" with index 1, "bc" moves to
            // slots 2 and 3 before 'x' is written at 1, giving "axbc".
            Array.Copy(items, index, items, index + 1, count - index);
        }

        items[index] = value;
        count++;
    }

    public void Insert(int index, char[] chars)
    {
        ArgumentGuard.byjl(chars, "array");
        InsertCore(index, chars, chars.Length);
    }

    public void Insert(int index, CharList chars)
    {
        ArgumentGuard.byjl(chars, "chars");
        InsertCore(index, chars.items, chars.count);
    }

    /// <summary>
    /// The index is checked before the zero-length early return, so an invalid index throws even
    /// when nothing would be inserted.
    /// </summary>
    private void InsertCore(int index, char[] chars, int length)
    {
        CheckInsertIndex(index);
        if (length == 0)
        {
            return;
        }

        // Room for the whole block is reserved first, so the tail shift below stays inside the
        // buffer.
        EnsureCapacity(count + length);
        if (index < count)
        {
            Array.Copy(items, index, items, index + length, count - index);
        }

        if (items == chars)
        {
            Array.Copy(items, 0, items, index, index);
            Array.Copy(items, index + length, items, index * 2, count - index);
        }
        else
        {
            Array.Copy(chars, 0, items, index, length);
        }

        count += length;
    }

    public int LastIndexOf(char value)
    {
        return count == 0 ? -1 : LastIndexOf(value, count - 1);
    }

    public int LastIndexOf(char value, int startIndex)
    {
        return LastIndexOf(value, startIndex, startIndex + 1);
    }

    /// <summary>
    /// The window runs backwards from startIndex over length chars.
    /// </summary>
    public int LastIndexOf(char value, int startIndex, int length)
    {
        CheckIndex(startIndex);
        int offsetFromEnd = count - 1 - startIndex;
        // Checking count - 1 - startIndex plus length against count reduces to length ≤ startIndex
        // + 1. For example, with count 5 and startIndex 2, a length of 3 passes, while a length of
        // 4 gives 2 + 4 = 6 > 5 and throws.
        CheckRange(offsetFromEnd, length);
        return Array.LastIndexOf(items, value, startIndex, length);
    }

    public bool Remove(char value)
    {
        int index = FirstIndexOf(value);
        if (index < 0)
        {
            return false;
        }
        else
        {
            RemoveAt(index);
            return true;
        }
    }

    public void RemoveAt(int index)
    {
        CheckIndex(index);
        count--;
        if (index < count)
        {
            Array.Copy(items, index + 1, items, index, count - index);
        }

        // Zeroes the slot that dropped out of the live range, so no stale char remains past count.
        items[count] = defaultChar;
    }

    public void RemoveRange(int index, int length)
    {
        CheckRange(index, length);
        if (length == 0)
        {
            return;
        }

        count -= length;
        if (index < count)
        {
            Array.Copy(items, index + length, items, index, count - index);
        }

        // The freed tail is cleared after the shift, leaving every slot beyond the new count
        // zeroed.
        Array.Clear(items, count, length);
    }

    public void Reverse()
    {
        Reverse(0, count);
    }

    public void Reverse(int index, int length)
    {
        CheckRange(index, length);
        Array.Reverse(items, index, length);
    }

    public void Sort()
    {
        Sort(0, count);
    }

    public void Sort(int index, int length)
    {
        CheckRange(index, length);
        Array.Sort(items, index, length);
    }

    public char[] ToArray()
    {
        char[] result = new char[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }

    /// <summary>
    /// Chars are separated by single spaces, so ['a','b','c'] becomes "a b c", not "abc".
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < count; i++)
        {
            if (i != 0)
            {
                builder.Append(' ');
            }

            builder.Append(items[i]);
        }

        return builder.ToString();
    }

    public void TrimExcess()
    {
        // Shrinks only when less than 90% of the capacity is used. With capacity 16 the threshold
        // is 14: a count of 14 keeps 16, while a count of 13 trims to 13.
        int threshold = (int)(items.Length * 0.9);
        if (count < threshold)
        {
            SetCapacity(count);
        }
    }

    public int GetCapacity()
    {
        return items.Length;
    }

    public void SetCapacity(int value)
    {
        // An unchanged capacity returns before the argument check and without reallocating.
        if (value == items.Length)
        {
            return;
        }

        ArgumentGuard.byjm(value, "value");
        if (value < count)
        {
            throw new ArgumentOutOfRangeException("value",
                "Value must be greater than or equal to list count!");
        }

        // A capacity of zero switches back to the shared empty buffer instead of allocating a new
        // zero-length array.
        if (value > 0)
        {
            char[] newItems = new char[value];
            if (count > 0)
            {
                Array.Copy(items, 0, newItems, 0, count);
            }

            items = newItems;
        }
        else
        {
            items = EmptyItems;
        }
    }

    public int GetCount()
    {
        return count;
    }

    public char this[int index]
    {
        get
        {
            CheckIndex(index);
            return items[index];
        }

        set
        {
            CheckIndex(index);
            items[index] = value;
        }
    }

    /// <summary>
    /// Compares count first, then each char through the indexer. A list compared with itself
    /// returns true without the loop.
    /// </summary>
    internal bool ContentEquals(CharList other)
    {
        if (other == null)
        {
            return false;
        }

        if (this == other)
        {
            return true;
        }

        if (GetCount() != other.GetCount())
        {
            return false;
        }

        for (int i = 0; i < GetCount(); i++)
        {
            if (this[i] != other[i])
            {
                return false;
            }
        }

        return true;
    }


    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requires the exact type CharList, so objects of any other type are unequal even if they
        // hold the same chars.
        if (obj.GetType() != typeof(CharList))
        {
            return false;
        }

        return ContentEquals((CharList)obj);
    }


    /// <summary>
    /// Folds each live char as hash * 397 XOR the char's hash, in order, so lists equal under
    /// ContentEquals get the same hash, and order matters.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 0;
        for (int i = 0; i < count; i++)
        {
            hash = (hash * 397) ^ items[i].GetHashCode();
        }

        return hash;
    }
}

internal static class PrimeGenerator
{
    /// <summary>
    /// There is no limit on attempts: each loop keeps drawing until SumRuns reaches the threshold.
    /// </summary>
    internal static BigNumber2 GeneratePrime(GenerationContext context, RandomSource random)
    {
        int bitLength = context.dnmu();

        if (bitLength != 0)
        {
            // With a nonzero bit length from dnmu, the acceptance threshold is a quarter of that
            // length, so 256 gives 64.
            int minimumRuns = bitLength >> 2;
            BigNumber2 candidate;

            do
            {
                candidate = new BigNumber2(bitLength, random).eugz(bitLength - 1);
            } while (SignedRunCodec.SumRuns(candidate) < minimumRuns);

            return candidate;
        }
        else
        {
            // Without a bit length, the draw is bounded. The lower bound starts at BigNumber2.eufr
            // and is replaced by eufq.eugv(dnmt() - 1) only when dnmt is nonzero.
            BigNumber2 lowerBound = BigNumber2.eufr;
            int lowerBitLength = context.dnmt();

            if (lowerBitLength != 0)
            {
                lowerBound = BigNumber2.eufq.eugv(lowerBitLength - 1);
            }

            // dnmp serves as the fallback when dnmr returns null. The same dnmp value is the
            // second argument in Reduce.
            BigNumber2 upperBound = (context.dnmr() ?? context.dnmp()).euhc(BigNumber2.eufr);

            // Here the threshold is a quarter of upperBound.eugp(), not of a fixed bit length.
            int minimumRunsInRange = upperBound.eugp() >> 2;
            BigNumber2 result;

            do
            {
                result = BigMath.cqiz(lowerBound, upperBound, random);
            } while (SignedRunCodec.SumRuns(result) < minimumRunsInRange);

            return result;
        }
    }

    /// <summary>
    /// Passes the value and context.dnmp() to the object returned by context.dnmq().eugn.
    /// </summary>
    internal static BigNumber2 Reduce(GenerationContext context, BigNumber2 value)
    {
        return context.dnmq().eugn(value, context.dnmp());
    }
}
