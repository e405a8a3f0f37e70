/*
 * Static helpers for the codecs: searching for a byte pattern within bounds, comparing bytes
 * exactly or within a tolerance, resizing arrays, drawing integers from a RandomNumberGenerator
 * and creating empty temp files. The only shared state these methods touch is one Random instance,
 * which GetSharedRandom hands out. Bad arguments raise exceptions whose messages come from
 * ResourceLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class BinaryHelpers
{
    #region Fields

    private static readonly object lockObject = new object();
    private static readonly Dictionary<object, string> messages = new Dictionary<object, string>();

    /// <summary>
    /// Created once and returned by every GetSharedRandom call, so all callers draw from one
    /// sequence.
    /// </summary>
    private static readonly Random Rnd = new Random();

    #endregion

    #region Methods: Internal static

    public static bool Is64BitProcess()
    {
        return Marshal.SizeOf(typeof(IntPtr)) == 8;
    }

    internal static Random GetSharedRandom()
    {
        return Rnd;
    }

    public static string TrimAtNull(string value)
    {
        // Cuts the string at its first NUL, so "ab\0cd" gives "ab". A string with no NUL comes
        // back unchanged, and a null value throws NullReferenceException.
        var nullCharPos = value.IndexOf('\0');
        if (nullCharPos >= 0)
        {
            return value.Substring(0, nullCharPos);
        }

        return value;
    }

    // Return position of array within array, -1 if not found.
    // Complexity O(M*(N-M))
    public static int FindSequence(byte[] array, int startIndex, byte[] candidate, int offset, int count)
    {
        if (array == null || array.Length == 0)
        {
            throw new DecodeException3(ResourceLoader.GetString("EAarray"));
        }

        if (candidate == null || candidate.Length == 0)
        {
            throw new DecodeException3(ResourceLoader.GetString("EAcandidate"));
        }

        if (offset < 0 || offset >= candidate.Length)
        {
            throw new DecodeException3(ResourceLoader.GetString("EAp2"));
        }

        if (startIndex < 0 || startIndex >= array.Length)
        {
            throw new DecodeException3(ResourceLoader.GetString("EAp1"));
        }

        // count must be at least 1 and fit in candidate from offset, so the pattern is
        // candidate[offset] through candidate[offset + count - 1].
        if (count <= 0 || count > (candidate.Length - offset))
        {
            throw new DecodeException3(ResourceLoader.GetString("EAp3"));
        }

        // remember array length
        var candidateLength = array.Length;

        // Tries each start position from startIndex. The inner loop moves index forward while
        // bytes match, and a partial match puts index back at startPos so the next pass starts one
        // byte later. Example: in array {1,2,3,2,3} with pattern {2,3}, position 0 fails at once
        // and position 1 matches both bytes, so 1 is returned.
        for (var index = startIndex; index < candidateLength; index++)
        {
            int startPos = index;

            // check that following values fit candidate
            var k = 0;
            // The index bound also stops a match at the array end, so a pattern cut short there
            // leaves k below count and is not reported.
            for (; k < count && (index < candidateLength && array[index] == candidate[offset + k]); index++, k++)
            {
            }

            if (k == count)
            {
                return startPos;
            }

            index = startPos;
        }

        return -1;
    }

    public static bool ArraysEqual(byte[] a1, byte[] a2)
    {
        // Arrays of different lengths are unequal at once. Equal lengths are compared byte by
        // byte, so two empty arrays are equal.
        if (a1.Length != a2.Length)
        {
            return false;
        }

        for (int i = a1.Length, j = 0; j < i; ++j)
        {
            if (a1[j] != a2[j])
            {
                return false;
            }
        }

        return true;
    }

    public static bool MatchWithTolerance(byte[] a1, int offset, byte[] a2, int start, int count, int nMaxDifference)
    {
        if (offset + count > a1.Length)
        {
            throw new CodecException2(ResourceLoader.GetString("ACArrayIndexOutOfRangeExceptionp2"));
        }

        if (start + count > a2.Length)
        {
            throw new CodecException2(ResourceLoader.GetString("ACArrayIndexOutOfRangeExceptionp5"));
        }

        for (var j = 0; j < count; ++j)
        {
            // Each byte pair may differ by at most nMaxDifference. For example, 10 vs 12 and 20 vs
            // 17 pass with tolerance 3 but fail at the second pair with tolerance 2, and count 0
            // returns true.
            int n = Math.Abs(a1[offset + j] - a2[start + j]);
            if (n > nMaxDifference)
            {
                return false;
            }
        }

        return true;
    }

    public static bool MatchWithToleranceList(IList<byte> a1, int offset, IList<byte> a2, int start, int count, int nMaxDifference)
    {
        if (offset + count > a1.Count)
        {
            throw new CodecException2(ResourceLoader.GetString("ACIListIndexOutOfRangeExceptionp2"));
        }

        if (start + count > a2.Count)
        {
            throw new CodecException2(ResourceLoader.GetString("ACIListIndexOutOfRangeExceptionp5"));
        }

        for (var j = 0; j < count; ++j)
        {
            int n = Math.Abs(a1[offset + j] - a2[start + j]);
            if (n > nMaxDifference)
            {
                return false;
            }
        }

        return true;
    }

    // allocates array with the new size and copies as much of the original content as fits
    public static T[] ResizeArray<T>(T[] original, int newSize)
    {
        // gets length of original array
        var originalSize = original.Length;

        // create the new array
        var dst = ComputeEngine.v(AllocationMode.Exact).tdiFv<T>((long)newSize);

        // copy content to a new
        var itemsToCopy = Math.Min(originalSize, newSize);
        // Copies min(old, new) elements, so shrinking 5 items to 3 keeps the first 3. An empty
        // original or a newSize of 0 skips the copy.
        if (itemsToCopy > 0)
        {
            Array.Copy(original, dst, itemsToCopy);
        }

        // return the reference to a new array
        return dst;
    }

    public static int NextSecureInt(int minValue, int maxValue, RandomNumberGenerator rnd)
    {
        if (maxValue < minValue)
        {
            throw new ArgumentException(ResourceLoader.GetString("LMaxBeforeMin"));
        }

        if (minValue < 0)
        {
            throw new ArgumentException(ResourceLoader.GetString("LMinIsNegative"));
        }

        if (minValue == maxValue)
        {
            return minValue;
        }

        var bRnd = new byte[8];
        rnd.GetBytes(bRnd);
        // Scales the top 53 of 64 random bits into the range [0, 1).
        double dRnd = (BitConverter.ToUInt64(bRnd, 0) >> 11) / 9007199254740992.0;

        var range = maxValue - minValue;
        // maxValue is exclusive: with min 10 and max 20, dRnd is below 1, so (int)(dRnd * 10) is
        // at most 9 and results lie in 10..19.
        var result = (int)(dRnd * range) + minValue;
        return result;
    }
    #endregion

    public static string CreateTempFile()
    {
        // The name comes from Path.GetRandomFileName inside the temp folder. FileMode.CreateNew
        // throws IOException if that path already exists rather than reusing the file.
        string filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tmp");
        // with correct access
        using (new FileStream(filePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite, 4))
        {
        }
        // The using block has already closed the stream, so the caller gets the path of an empty
        // file that this method does not delete.
        return filePath;
    }
}
