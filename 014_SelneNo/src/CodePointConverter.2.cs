using System.Collections.Generic;
using System.Globalization;

internal static class CodePointConverter
{
    public static bool TryGetCodePoints(string text, out uint[] codes)
    {
        int[] positions;
        return TryGetCodePoints(text, out codes, out positions);
    }

    /// <summary>
    /// Returns false when some surrogate pair fails the check; its element index goes into
    /// positions.
    /// </summary>
    public static bool TryGetCodePoints(string text, out uint[] codes, out int[] positions)
    {
        string ch;
        List<uint> u = new List<uint>();
        List<int> p = new List<int>();

        TextElementEnumerator iterator = StringInfo.GetTextElementEnumerator(text);
        int pos = 0;
        while (iterator.MoveNext())
        {
            // In an element of more than one char a surrogate pair gives one code and every other
            // char, such as a combining mark, its own.
            ch = iterator.Current.ToString();
            if (ch.Length == 1)
            {
                u.Add(ch[0]);
            }
            else
            {
                for (int i = 0; i < ch.Length; i++)
                {
                    uint code = ch[i];
                    if (char.IsSurrogatePair(ch, i) && !CombineSurrogates(ch[i], ch[++i], out code))
                    {
                        p.Add(pos);
                    }

                    u.Add(code);
                }
            }

            pos++;
        }

        codes = u.ToArray();
        positions = p.ToArray();

        return p.Count == 0;
    }

    private static bool CombineSurrogates(uint hi, uint lo, out uint code)
    {
        // Example: D83D and DE00 give 0x10000 + 0x3D*0x400 + 0x200 = 0x1F600.
        code = 0x010000 + (hi - 0x00D800) * 0x0400 + lo - 0x00DC00;
        // High surrogates sort below low ones, so this order is the only check on the pair.
        return hi < lo;
    }
}
