/// <summary>
/// Builds lookup tables once, in the static constructor, and decodes four-digit hex strings into a
/// char. The tables are a special-character set, an all-true allowed set, a hex-digit set and hex
/// digit values. Each getter returns the shared array itself, so a write by any caller changes the
/// table for every other caller.
/// </summary>
internal static class CharTables
{
    private static readonly bool[] charMask;
    private static readonly bool[] specialChars;
    private static readonly bool[] allowedChars;
    private static readonly bool[] hexDigitChars;
    private static readonly int[] hexValues;

    static CharTables()
    {
        // Each bool table has 65536 entries, one per UTF-16 code unit, so any char can index it
        // directly.
        charMask = new bool[65536];
        specialChars = new bool[65536];
        allowedChars = new bool[65536];
        hexDigitChars = new bool[65536];
        hexValues = new int[103];
        foreach (var c in " ():\"&|!^~*?\\")
            specialChars[c] = true;
        for (var i = 0; i < allowedChars.Length; i++)
            allowedChars[i] = true;
        foreach (var c2 in "0123456789abcdefABCDEF")
            hexDigitChars[c2] = true;
        hexValues[48] = 0;
        hexValues[49] = 1;
        hexValues[50] = 2;
        hexValues[51] = 3;
        hexValues[52] = 4;
        hexValues[53] = 5;
        hexValues[54] = 6;
        hexValues[55] = 7;
        hexValues[56] = 8;
        hexValues[57] = 9;
        hexValues[97] = 10;
        hexValues[98] = 11;
        hexValues[99] = 12;
        hexValues[100] = 13;
        hexValues[101] = 14;
        hexValues[102] = 15;
        hexValues[65] = 10;
        hexValues[66] = 11;
        hexValues[67] = 12;
        hexValues[68] = 13;
        hexValues[69] = 14;
        hexValues[70] = 15;
    }

    public static bool[] GetCharMask()
    {
        return charMask;
    }

    public static bool[] GetSpecialChars()
    {
        return specialChars;
    }

    public static bool[] GetAllowedChars()
    {
        return allowedChars;
    }

    public static bool[] GetHexDigitChars()
    {
        return hexDigitChars;
    }

    public static char DecodeHex4(string v)
    {
        if (v.Length != 4) throw new System.ArgumentException("The number of digits must be 4.");
        // Digits are weighted 4096, 256, 16 and 1. For example, "00e9" gives 14*16 + 9 = 233,
        // returned as char U+00E9.
        var num = (ushort) (hexValues[v[0]] * 4096 + hexValues[v[1]] * 256 + hexValues[v[2]] * 16 + hexValues[v[3]]);
        return (char) num;
    }
}
