using System.Collections.Generic;
using System.Globalization;

internal static class CodePointConverter
{
    public static bool ToCodePoints(string text, out uint[] codePoints)
    {
        int[] errorIndices;
        return ToCodePointsWithErrors(text, out codePoints, out errorIndices);
    }

    /// <summary>
    /// Walks text elements, not chars. The result has one entry per code point, and errorIndices
    /// records element positions, not string offsets.
    /// </summary>
    public static bool ToCodePointsWithErrors(string text, out uint[] codePoints, out int[] errorIndices)
    {
        string element;
        var points = new List<uint>();
        var errors = new List<int>();
        int index;
        TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(text);
        index = 0;
        while (enumerator.MoveNext())
        {
            element = enumerator.Current.ToString();
            if (element.Length == 1)
            {
                // A single-char element is taken as its UTF-16 value.
                points.Add(element[0]);
            }
            else
            {
                // A surrogate pair is combined into one code point. Every other char in the
                // element, such as a combining mark, is added as its own.
                for (int charIndex = 0; charIndex < element.Length; charIndex++)
                {
                    uint codePoint = element[charIndex];
                    if (char.IsSurrogatePair(element, charIndex) &&
                        !TryCombineSurrogates(element[charIndex], element[++charIndex], out codePoint))
                    {
                        errors.Add(index);
                    }

                    points.Add(codePoint);
                }
            }

            index++;
        }

        codePoints = points.ToArray();
        errorIndices = errors.ToArray();
        return errors.Count == 0;
    }

    private static bool TryCombineSurrogates(uint high, uint low, out uint codePoint)
    {
        // For example, the pair D83D and DE00 gives 0x10000 + 0x3D*0x400 + 0x200 = 0x1F600.
        codePoint = 0x10000u + (high - 0xD800u) * 0x400u + (low - 0xDC00u);
        // The check only compares the high and low values. A failed pair is still added to the
        // output.
        return high < low;
    }
}
