using System.Collections.Generic;
using System.Globalization;

/// <summary />
internal static class CodePointConverter
{
    /// <summary>
    /// Verifies if all characters of string may be converted to UTF codepoints.
    /// </summary>
    /// <param name="srcUnicodeString">Source string.</param>
    /// <param name="arrayOfUTFCodepoints">Output array of resulting UTF codepoints.</param>
    /// <returns><b>true</b> if all characters successfully converted.</returns>
    public static bool GetCodePoints(string srcUnicodeString, out uint[] arrayOfUTFCodepoints)
    {
        // The error indexes are dropped; only the overall result and the code points are returned.
        int[] arrayOfconvertError;
        return TryGetCodePoints(srcUnicodeString, out arrayOfUTFCodepoints, out arrayOfconvertError);
    }

    /// <summary>
    /// Verifies if all characters of string may be converted to UTF codepoints.
    /// </summary>
    /// <param name="srcUnicodeString">Source string.</param>
    /// <param name="arrayOfUTFCodepoints">Output array of resulting UTF codepoints.</param>
    /// <param name="arrayOfconvertError">Indexes of the text elements that cannot be converted.</param>
    /// <returns><b>true</b> if all characters successfully converted.</returns>
    public static bool TryGetCodePoints(string srcUnicodeString, out uint[] arrayOfUTFCodepoints, out int[] arrayOfconvertError)
    {
        List<uint> utfBuffer = new List<uint>();
        List<int> errorBuffer = new List<int>();
        string currChar;
        int indexOfConvertError;
        // Iterates text elements, not chars. A one-char element becomes that char's value. In a
        // longer element a surrogate pair gives one value and every other char, such as a
        // combining mark, its own.
        var textEnumerator = StringInfo.GetTextElementEnumerator(srcUnicodeString);
        indexOfConvertError = 0;
        while (textEnumerator.MoveNext())
        {
            currChar = textEnumerator.Current.ToString();
            if (currChar.Length == 1)
            {
                utfBuffer.Add(currChar[0]);
            }
            else
            {
                for (int charIndex = 0; charIndex < currChar.Length; charIndex++)
                {
                    uint charCodepoint = currChar[charIndex];
                    if (char.IsSurrogatePair(currChar, charIndex) &&
                        !ConvertSurrogatePairToCodepoint(currChar[charIndex], currChar[++charIndex], out charCodepoint))
                    {
                        // The index counts text elements, not chars. The computed value is still
                        // added.
                        errorBuffer.Add(indexOfConvertError);
                    }
                    utfBuffer.Add(charCodepoint);
                }
            }
            indexOfConvertError++;
        }

        // An empty string gives two empty arrays and true.
        arrayOfUTFCodepoints = utfBuffer.ToArray();
        arrayOfconvertError = errorBuffer.ToArray();
        return (errorBuffer.Count == 0);
    }

    /// <summary>
    /// Calculates original UTF character from UTF surrogate pair.
    /// </summary>
    /// <param name="surrogateHigh">High UTF surrogate data</param>
    /// <param name="surrogateLow">Low UTF surrogate data</param>
    /// <param name="originalUnicodeChar">Value of utf character at reverted position</param>
    /// <returns><b>true</b> if correct UTF surrogate pair received.</returns>
    private static bool ConvertSurrogatePairToCodepoint(uint surrogateHigh, uint surrogateLow, out uint originalUnicodeChar)
    {
        const uint surrogateIndexOffset = 0x10000;
        // Example: high 0xD83D and low 0xDE00 give 0x10000 + 0x3D × 0x400 + 0x200 = 0x1F600.
        // Arithmetic is unchecked uint, so values outside the surrogate ranges wrap.
        originalUnicodeChar = (uint)(surrogateIndexOffset +
                                    ((surrogateHigh - 0xD800) * 0x400) +
                                    (surrogateLow - 0xDC00));
        // The pair is judged by both values lying in their surrogate ranges. The value is computed
        // either way.
        return (surrogateHigh >= 0xD800 && surrogateHigh <= 0xDBFF &&
                surrogateLow >= 0xDC00 && surrogateLow <= 0xDFFF);
    }
}
