/// <summary>
/// Independent static helpers. They cover byte-sequence search, exact and tolerance-based byte
/// comparison, bounded random integers from a cryptographic generator, cutting strings at a NUL,
/// pointer-size detection and creation of empty temporary files. GetRandom hands out one shared
/// Random instance.
/// </summary>
internal sealed class NativeHelpers
{
    public NativeHelpers()
    {
    }

    private static readonly object syncRoot = new object();

    private static readonly System.Collections.Generic.Dictionary<object, string> cache = new System.Collections.Generic.Dictionary<object, string>();

    /// <summary>
    /// Created once and returned by GetRandom, so all callers draw from the same sequence.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    public static bool Is64BitProcess()
    {
        // IntPtr is 8 bytes in a 64-bit process and 4 bytes in a 32-bit one.
        return System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.IntPtr)) == 8;
    }

    internal static System.Random GetRandom()
    {
        return random;
    }

    /// <summary>
    /// Returns the text before the first NUL, or the whole string when there is none. A null value
    /// throws at IndexOf. Example: "ab\0cd" gives "ab".
    /// </summary>
    public static string TrimAtNull(string value)
    {
        int index = value.IndexOf('\0');
        if (index >= 0)
        {
            return value.Substring(0, index);
        }

        return value;
    }

    /// <summary>
    /// Returns the first position at or after startIndex where count bytes of pattern, read from
    /// patternOffset, appear in source. Returns -1 when there is no such position.
    /// </summary>
    public static int IndexOfSequence(byte[] source, int startIndex, byte[] pattern, int patternOffset, int count)
    {
        if (source == null || source.Length == 0)
        {
            throw new SelneNo.CoreExceptions.IndexOutOFRangeException(StringTable.GetString(1522896834));
        }

        if (pattern == null || pattern.Length == 0)
        {
            throw new SelneNo.CoreExceptions.IndexOutOFRangeException(StringTable.GetString(1522896774));
        }

        if (patternOffset < 0 || patternOffset >= pattern.Length)
        {
            throw new SelneNo.CoreExceptions.IndexOutOFRangeException(StringTable.GetString(1522896473));
        }

        if (startIndex < 0 || startIndex >= source.Length)
        {
            throw new SelneNo.CoreExceptions.IndexOutOFRangeException(StringTable.GetString(1522896402));
        }

        // count must fit in the pattern after patternOffset, so the pattern reads below stay
        // inside the array.
        if (count <= 0 || count > pattern.Length - patternOffset)
        {
            throw new SelneNo.CoreExceptions.IndexOutOFRangeException(StringTable.GetString(1522896599));
        }

        int length = source.Length;
        int position = startIndex;
        while (position < length)
        {
            int candidate = position;
            int matched = 0;
            // Stops at the first mismatch or at the end of source. A match cut short by the end
            // leaves matched below count.
            for (; matched < count && (position < length && source[position] == pattern[patternOffset + matched]); position++, matched++)
            {
            }

            if (matched == count)
            {
                return candidate;
            }

            // Restarts one byte after the candidate, so overlapping matches are still found.
            // Example: source 1,1,2 with pattern 1,2 fails at 0 and matches at 1.
            position = candidate + 1;
        }

        return -1;
    }

    public static bool BytesEqual(byte[] first, byte[] second)
    {
        // Arrays of different lengths are unequal without any content check. A null argument
        // throws here.
        if (first.Length != second.Length)
        {
            return false;
        }

        for (int length = first.Length, i = 0; i < length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True when every pair of bytes in the two ranges differs by at most tolerance, and count 0
    /// gives true. Example: with tolerance 2, the bytes 10 and 13 differ by 3, so the result is
    /// false.
    /// </summary>
    public static bool BytesWithinTolerance(byte[] first, int firstOffset, byte[] second, int secondOffset, int count, int tolerance)
    {
        if (firstOffset + count > first.Length)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522895204));
        }

        if (secondOffset + count > second.Length)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522895160));
        }

        for (int i = 0; i < count; i++)
        {
            if (System.Math.Abs(first[firstOffset + i] - second[secondOffset + i]) > tolerance)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same check as BytesWithinTolerance, but over IList&lt;byte&gt;.
    /// </summary>
    public static bool ListWithinTolerance(System.Collections.Generic.IList<byte> first, int firstOffset, System.Collections.Generic.IList<byte> second, int secondOffset, int count, int tolerance)
    {
        if (firstOffset + count > first.Count)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522895359));
        }

        if (secondOffset + count > second.Count)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522895294));
        }

        for (int i = 0; i < count; i++)
        {
            if (System.Math.Abs(first[firstOffset + i] - second[secondOffset + i]) > tolerance)
            {
                return false;
            }
        }

        return true;
    }

    public static int NextRandomInt(int minValue, int maxValue, System.Security.Cryptography.RandomNumberGenerator generator)
    {
        if (maxValue < minValue)
        {
            throw new System.ArgumentException(StringTable.GetString(1522894968));
        }

        if (minValue < 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1522894941));
        }

        if (minValue == maxValue)
        {
            return minValue;
        }

        byte[] bytes = new byte[8];
        generator.GetBytes(bytes);
        // Keeping the top 53 bits and dividing by 2^53 maps the value exactly into [0, 1).
        double fraction = (System.BitConverter.ToUInt64(bytes, 0) >> 11) / 9007199254740992.0;
        // The fraction is below 1, so the result lies in [minValue, maxValue) and maxValue itself
        // never comes out. Example: min 5, max 10 and fraction 0.73 give (int)3.65 + 5 = 8.
        int range = maxValue - minValue;
        return (int)(fraction * range) + minValue;
    }

    /// <summary>
    /// Creates an empty file with a random name in the temp folder and returns its path. CreateNew
    /// throws if that name already exists. The stream is closed before returning, and nothing here
    /// deletes the file.
    /// </summary>
    public static string CreateTempFile()
    {
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + StringTable.GetString(1522889089));
        using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 4))
        {
        }

        return path;
    }
}
