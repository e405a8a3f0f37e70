/*
 * Static helpers that compare arrays element by element, throw InvalidOperationException with
 * ResourceCache-formatted messages on mismatch, format arrays as text, binary-search, fill, resize
 * and convert an ArrayList. The methods share no state, and text such as formats and separators
 * comes from ResourceCache.Lookup by integer key. BytesToHex and BytesToHexRange are the only
 * methods that check their input for null.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Makes the debugger step over these methods rather than into them.
/// </summary>
[DebuggerStepThrough()]
internal static class ArrayUtil
{
    public static bool SequenceEqualChars(char[] a, char[] b)
    {
        // The length check comes first so the loop can index both arrays, and two empty arrays
        // compare equal.
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i]) return false;
        }
        return true;
    }
    
    public static bool SequenceEqualBytes(byte[] a, byte[] b)
    {
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i]) return false;
        }
        return true;
    }
    
    public static bool SequenceEqualInts(int[] a, int[] b)
    {
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i]) return false;
        }
        return true;
    }
    
    public static bool SequenceEqualFloats(float[] a, float[] b)
    {
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            // Float != means an element that is NaN never matches, even NaN, while 0.0 and -0.0 do
            // match.
            if (a[i] != b[i]) return false;
        }
        return true;
    }
    
    public static string BytesToHex(byte[] a)
    {
        // A null array gets the same looked-up string that BytesToHexRange returns for a null
        // buffer.
        return a != null ? BytesToHexRange(a, 0, a.Length) : ResourceCache.Lookup(596697074);
    }
    
    public static string BytesToHexRange(byte[] buffer, int index, int count)
    {
        if (buffer == null) return ResourceCache.Lookup(596697074);
        var sb = new System.Text.StringBuilder();
        // Appends one formatted byte per step while counting down, so a count of zero or less
        // gives an empty string.
        for (; count > 0; count--)
        {
            sb.AppendFormat(ResourceCache.Lookup(596697081), buffer[index]);
            index++;
        }
        return sb.ToString();
    }
    
    public static string FloatsToString(float[] a)
    {
        var sb = new System.Text.StringBuilder(a.Length * 10);
        sb.Append('[');
        bool first = true;
        foreach (float f in a)
        {
            // The separator goes before every element except the first, so an empty array gives
            // just the brackets.
            if (!first) { sb.Append(ResourceCache.Lookup(596694471)); }
            else { first = false; }
            sb.Append(f);
        }
        sb.Append(']');
        return sb.ToString();
    }
    
    /// <summary>
    /// Works on the range [index, index + count) of an ascending array and returns the match
    /// position, or ~i where i is the insertion point. Example: {1,3,5}, value 4: mid 1 gives 3
    /// &lt; 4 so i = 2, then mid 2 gives 5 &gt; 4 so j = 1, and the result is ~2 = -3.
    /// </summary>
    public static int BinarySearchInts(int[] array, int index, int count, int value)
    {
        int i = index;
        int j = index + count - 1;
        while (i <= j)
        {
            // Addition binds tighter than the shift, so this is (i + j) / 2.
            int mid = i + j >> 1;
            int cur = array[mid];
            if (cur == value) return mid;
            if (cur < value) i = mid + 1;
            else j = mid - 1;
        }
        return ~i;
    }
    
    public static void FillBytes(byte[] buffer, byte value, int index, int count)
    {
        for (int i = 0; i < count; i++)
        {
            buffer[index + i] = value;
        }
    }
    
    public static bool SequenceEqualPrefix(byte[] a, byte[] b, int count)
    {
        // Only the first count elements are compared, so a count of zero or less returns true, and
        // a count longer than either array throws IndexOutOfRangeException.
        for (int i = 0; i < count; i++)
        {
            if (a[i] != b[i]) return false;
        }
        return true;
    }
    
    public static void AssertCharsEqual(char[] a, char[] b)
    {
        // Mismatches are checked over the shorter length first, so {a,b} against {a,b,c} fails
        // only on length, 2 vs 3.
        int len = Math.Min(a.Length, b.Length);
        for (int i = 0; i < len; i++)
        {
            if (a[i] != b[i])
                throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596697067), i, a[i], b[i]));
        }
        if (a.Length != b.Length)
            throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696862), a.Length, b.Length));
    }
    
    public static void AssertBytesEqual(byte[] a, byte[] b)
    {
        int len = Math.Min(a.Length, b.Length);
        for (int i = 0; i < len; i++)
        {
            if (a[i] != b[i])
                throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596697067), i, a[i], b[i]));
        }
        if (a.Length != b.Length)
            throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696862), a.Length, b.Length));
    }
    
    public static void AssertShortsEqual(short[] a, short[] b)
    {
        int len = Math.Min(a.Length, b.Length);
        for (int i = 0; i < len; i++)
        {
            if (a[i] != b[i])
                throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596697067), i, a[i], b[i]));
        }
        if (a.Length != b.Length)
            throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696862), a.Length, b.Length));
    }
    
    public static void AssertFloatsWithin(float[] a, float[] b, float tolerance)
    {
        int len = Math.Min(a.Length, b.Length);
        for (int i = 0; i < len; i++)
        {
            // The tolerance is inclusive, so a difference exactly equal to it passes.
            if (Math.Abs(a[i] - b[i]) > tolerance)
                throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696942), i, a[i], b[i], tolerance));
        }
        if (a.Length != b.Length)
            throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696862), a.Length, b.Length));
    }
    
    public static void CheckBytesLength(byte[] a, byte[] b)
    {
        if (a.Length != b.Length)
        {
            throw new InvalidOperationException(string.Format(ResourceCache.Lookup(596696862), a.Length, b.Length));
        }
    }
    
    public static byte[] ResizeBytes(byte[] source, int newLength)
    {
        // The new array starts zero-filled, and min(newLength, source.Length) bytes are copied: 4
        // bytes resized to 6 gain two zeros, and resized to 2 keep the first two.
        var result = new byte[newLength];
        if (newLength > source.Length)
            newLength = source.Length;
        System.Array.Copy(source, result, newLength);
        return result;
    }
    
    public static int[] ToIntArray(System.Collections.ArrayList list)
    {
        var result = new int[list.Count];
        for (int i = 0; i < result.Length; i++)
        {
            // The unboxing cast throws InvalidCastException for any element that is not a boxed
            // int.
            result[i] = (int)list[i];
        }
        return result;
    }
}
