using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The surrogate arithmetic below uses 65536 (0x10000), 1024, 55296 (0xD800) and 56320 (0xDC00).
/// The valid range ends at 1114111 (0x10FFFF).
/// </summary>
[CodecMarker]
internal static class CodePoints
{
    /// <summary>
    /// Converts UTF-32 char to string
    /// </summary>
    public static string FromCodePoint(int utf32Char)
    {
        if (!IsValidCodePoint(utf32Char))
        {
            throw new ArgumentOutOfRangeException("utf32Char");
        }
        // Values from 0x10000 up split into a high and a low surrogate. For example, 128512
        // (0x1F600) minus 65536 is 62976, giving 61 + 55296 = 0xD83D and 512 + 56320 = 0xDE00.
        if (IsSupplementary(utf32Char))
        {
            char char1 = (char)((utf32Char - 65536) / 1024 + 55296);
            char char2 = (char)((utf32Char - 65536) % 1024 + 56320);
            return new string(new char[2] { char1, char2 });
        }
        // Values below 0x10000 fit in a single char.
        return new string((char)utf32Char, 1);
    }

    /// <summary>
    /// Converts UTF-32 char to string and append it to string builder.
    /// </summary>
    /// <param name="builder"> String builder </param>
    /// <param name="utf32Char"> UTF-32 char </param>
    public static void AppendCodePoint(StringBuilder builder, int utf32Char)
    {
        // An invalid value throws before anything is appended, so the builder stays unchanged.
        if (!IsValidCodePoint(utf32Char))
        {
            throw new ArgumentOutOfRangeException("utf32Char");
        }
        if (IsSupplementary(utf32Char))
        {
            char char1 = (char)((utf32Char - 65536) / 1024 + 55296);
            char char2 = (char)((utf32Char - 65536) % 1024 + 56320);
            builder.Append(char1);
            builder.Append(char2);
        }
        else
        {
            builder.Append((char)utf32Char);
        }
    }

    /// <summary>
    /// Calculates how many <see cref="T:System.Char" /> 
    /// instances are required to produce a string representation of the UTF-32
    /// character <paramref name="utf32Char" />.
    /// </summary>
    /// <param name="utf32Char">UTF-32 character</param>
    /// <returns>Number of <see cref="T:System.Char" /> instances
    /// required to produce the string representation of
    /// <paramref name="utf32Char" />. The return value will always
    /// be 1 or 2.</returns>
    public static int GetUtf16Length(int utf32Char)
    {
        if (!IsValidCodePoint(utf32Char))
        {
            throw new ArgumentOutOfRangeException("utf32Char");
        }
        if (IsSupplementary(utf32Char))
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Converts a leading surrogate and a trailing surrogate to a UTF-32 character code.
    /// </summary>
    /// <param name="leadingSurrogate">Leading surrogate</param>
    /// <param name="trailingSurrogate">Trailing surrogate</param>
    /// <returns><paramref name="leadingSurrogate" /> and <paramref name="trailingSurrogate" /> converted to a UTF-32 value.</returns>
    public static int ToCodePoint(char leadingSurrogate, char trailingSurrogate)
    {
        if (!IsHighSurrogate(leadingSurrogate))
        {
            throw new ArgumentOutOfRangeException("leadSurrogate");
        }
        if (!IsLowSurrogate(trailingSurrogate))
        {
            throw new ArgumentOutOfRangeException("tailSurrogate");
        }
        // This reverses the split in FromCodePoint. For example, 0xD83D and 0xDE00 give 61 * 1024
        // + 512 + 65536 = 128512.
        return (leadingSurrogate - 55296) * 1024 + (trailingSurrogate - 56320) + 65536;
    }

    /// <summary>
    /// Converts string UTF-32 chars to integers.
    /// </summary>
    /// <param name="s"> String </param>
    /// <param name="position"> Position </param>
    /// <returns> int32 for high and low surrogates </returns>
    public static int CodePointAt(string s, int position)
    {
        if (s == null)
        {
            throw new ArgumentNullException("s");
        }
        if (position < 0 || position >= s.Length)
        {
            throw new ArgumentOutOfRangeException("position");
        }
        // An unpaired surrogate, or the low half of a pair, comes back as its own char value.
        if (IsSurrogatePairAt(s, position))
        {
            return ToCodePoint(s[position], s[position + 1]);
        }
        return s[position];
    }

    /// <summary>
    /// Verifies if characters at given string position are UTF16 surrogates
    /// </summary>
    public static bool IsSurrogatePairAt(string s, int position)
    {
        if (s == null)
        {
            throw new ArgumentNullException("s");
        }
        if (position < 0 || position >= s.Length)
        {
            throw new ArgumentOutOfRangeException("position");
        }
        if (IsHighSurrogate(s[position]))
        {
            // A high surrogate in the last position has no partner, so it does not count as a
            // pair.
            return position + 1 < s.Length && IsLowSurrogate(s[position + 1]);
        }
        return false;
    }

    /// <summary>
    /// Checks whether value is valid UTF32 character.
    /// </summary>
    /// <param name="value"> UTF-32 value </param>
    /// <returns> true if value is valid UTF-32 value </returns>
    public static bool IsValidCodePoint(int value)
    {
        if (value >= 0)
        {
            return value <= 1114111;
        }
        return false;
    }

    /// <summary>
    /// Checks whether value is a valid UTF-32 character outside the Basic Multilingual Plane.
    /// </summary>
    /// <param name="value"> UTF-32 value </param>
    /// <returns> true if value is higher than 2^16-1 and valid character. </returns>
    public static bool IsSupplementary(int value)
    {
        if (value >= 65536)
        {
            return value <= 1114111;
        }
        return false;
    }

    /// <summary>
    /// Verifies if characters is a high or low surrogate
    /// </summary>
    public static bool IsSurrogate(char ch)
    {
        if (!IsHighSurrogate(ch))
        {
            return IsLowSurrogate(ch);
        }
        return true;
    }

    /// <summary>
    /// Verifies if character is a high surrogate
    /// </summary>
    public static bool IsHighSurrogate(char ch)
    {
        if (ch >= '\ud800')
        {
            return ch <= '\udbff';
        }
        return false;
    }

    /// <summary>
    /// Verifies if character is a low surrogate
    /// </summary>
    public static bool IsLowSurrogate(char ch)
    {
        if (ch >= '\udc00')
        {
            return ch <= '\udfff';
        }
        return false;
    }

    /// <summary>
    /// Converts UTF-32 characters array to string.
    /// </summary>
    /// <param name="array"> UTF-32 characters </param>
    /// <returns> string with UTF-32 characters </returns>
    public static string FromCodePoints(int[] array)
    {
        // Null and empty input both give an empty string. Any invalid element throws and discards
        // the partial result.
        if (array == null || array.Length < 1)
        {
            return "";
        }
        StringBuilder stringBuilder = new StringBuilder();
        foreach (int num in array)
        {
            stringBuilder.Append(FromCodePoint(num));
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Converts string to UTF32 char aray.
    /// </summary>
    /// <param name="s"> String </param>
    /// <returns> UTF32 characters </returns>
    public static int[] ToCodePoints(string s)
    {
        // Null and empty input both give a new empty array, never null.
        if (string.IsNullOrEmpty(s))
        {
            return new int[0];
        }
        IndexList list = IndexList.vjn();
        using (IEnumerator<int> enumerator = new CodePointEnumerator(s).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int num = enumerator.Current;
                list.vjo(num);
            }
        }
        return list.vjx();
    }

    /// <summary>
    /// Converts UTF-32 character section to string.
    /// </summary>
    /// <param name="array"> Characters array </param>
    /// <param name="start"> Section start </param>
    /// <param name="end"> Section end </param>
    /// <returns> string with characters </returns>
    public static string FromCodePointRange(int[] array, int start, int end)
    {
        // A null or empty array returns early, so the bounds are not checked in that case.
        if (array == null || array.Length < 1)
        {
            return "";
        }
        // Start must index an existing element even when end equals start. End is exclusive, so
        // length 3 with start 1 and end 3 yields elements 1 and 2.
        if (start < 0 || start >= array.Length)
        {
            throw new ArgumentOutOfRangeException("start");
        }
        if (end < start || end > array.Length)
        {
            throw new ArgumentOutOfRangeException("end");
        }
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = start; i < end; i++)
        {
            stringBuilder.Append(FromCodePoint(array[i]));
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Method returns the string with every character replaced by its mirrored bracket, or the original string if no character needed to be replaced
    /// </summary>
    public static string NormalizeChars(string s)
    {
        bool flag = false;
        int num;
        // This first pass finds whether any char changes, so the unchanged case allocates nothing.
        for (num = 0; num < s.Length; num++)
        {
            if (BracketMirror.GetMirrorBracket(s[num]) != s[num])
            {
                flag = true;
                break;
            }
        }
        if (!flag)
        {
            // Returns the same instance, not a copy.
            return s;
        }
        char[] array = new char[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            array[i] = BracketMirror.GetMirrorBracket(s[i]);
        }
        return new string(array);
    }

    /// <summary>
    /// Tests, if specified UTF-32 character is Arabic character.
    /// </summary>
    /// <param name="ch"> UTF-32 character </param>
    /// <returns> bool value of test </returns>
    public static bool IsArabic(int ch)
    {
        // Ranges, inclusive: 0x600-0x6FF, 0x750-0x77F, 0x8A0-0x8FF, 0xFB50-0xFDFF and
        // 0xFE70-0xFEFF.
        return 1536 <= ch && ch <= 1791 || 1872 <= ch && ch <= 1919 || 2208 <= ch && ch <= 2303 || 64336 <= ch && ch <= 65023 || 65136 <= ch && ch <= 65279;
    }

    /// <summary>
    /// Tests, if specified UTF-32 character is Thai one.
    /// </summary>
    /// <param name="ch"> UTF-32 character </param>
    /// <returns> bool value of test </returns>
    public static bool IsThai(int ch)
    {
        // Inclusive range 0xE00-0xE7F.
        if (3584 <= ch)
        {
            return ch <= 3711;
        }
        return false;
    }

    /// <summary>
    /// Tests, if specified UTF-32 character is Mongolian character.
    /// </summary>
    /// <param name="ch"> UTF-32 character </param>
    /// <returns> bool value of test </returns>
    public static bool IsMongolian(int ch)
    {
        // Inclusive range 0x1800-0x18FF.
        if (6144 <= ch)
        {
            return ch <= 6399;
        }
        return false;
    }

    /// <summary>
    /// Tests, if specified UTF-32 character is Ethiopic one.
    /// </summary>
    /// <param name="ch"> UTF-32 character </param>
    /// <returns> bool value of test </returns>
    public static bool IsEthiopic(int ch)
    {
        // Inclusive range 0x1200-0x137F.
        if (4608 <= ch)
        {
            return ch <= 4991;
        }
        return false;
    }

    /// <summary>
    /// Tests, if specified UTF-32 character is Runic character.
    /// </summary>
    /// <param name="ch"> UTF-32 character </param>
    /// <returns> bool value of test </returns>
    public static bool IsRunic(int ch)
    {
        // Inclusive range 0x16A0-0x16FF.
        if (5792 <= ch)
        {
            return ch <= 5887;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds string from its UTF-32 characters, stopping at the first null character
    /// </summary>
    /// <param name="s"> String to rebuild </param>
    /// <returns> string </returns>
    public static string ReencodeCodePoints(string s)
    {
        StringBuilder stringBuilder = new StringBuilder();
        using (IEnumerator<int> enumerator = new CodePointEnumerator(s).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int current = enumerator.Current;
                // Code point 0 ends the output. Everything after it is dropped, even valid text.
                if (current == 0)
                {
                    break;
                }
                stringBuilder.Append(FromCodePoint(current));
            }
        }
        return stringBuilder.ToString();
    }
}
