/*
 * Converts underline, texture and emphasis settings to and from their names. The static
 * constructor builds two SymbolTable maps once, pairing names with numeric ids. Parse methods look
 * up an id by name, and Format methods look up a name by id. Emphasis marks use a fixed switch in
 * each direction instead. ParseUnderline treats int.MinValue as no match.
 */
using ZenbeMex;

internal static class UnderlineConverter
{
    private readonly static SymbolTable underlines;
    private readonly static SymbolTable textures;

    static UnderlineConverter()
    {
        underlines = new SymbolTable();
        underlines.Add(StringTable.cgza(1247404289), 0);
        underlines.Add(StringTable.cgza(1247404275), 1);
        underlines.Add(StringTable.cgza(1247404265), 2);
        underlines.Add(StringTable.cgza(1247404262), 4);
        underlines.Add(StringTable.cgza(1247404243), 7);
        underlines.Add(StringTable.cgza(1247404237), 9);
        underlines.Add(StringTable.cgza(1247404222), 10);
        underlines.Add(StringTable.cgza(1247404206), 3);
        underlines.Add(StringTable.cgza(1247404186), 27);
        underlines.Add(StringTable.cgza(1247404171), 39);
        underlines.Add(StringTable.cgza(1247404164), 6);
        underlines.Add(StringTable.cgza(1247404144), 20);
        underlines.Add(StringTable.cgza(1247404131), 23);
        underlines.Add(StringTable.cgza(1247404115), 25);
        underlines.Add(StringTable.cgza(1247404098), 26);
        underlines.Add(StringTable.cgza(1247404080), 55);
        underlines.Add(StringTable.cgza(1247404071), 43);
        underlines.Add(StringTable.cgza(1247404053), 11);
        textures = new SymbolTable();
        // Texture ids are separate from underline ids, and here "None" maps to 20.
        textures.Add("None", 20);
        textures.Add("Shadow", 21);
        textures.Add("AlwaysMinAscender", 22);
        textures.Add("Outline", 23);
        textures.Add("Emboss", 24);
        textures.Add("Imprint", 25);
        textures.Add("Th05", 14);
        textures.Add("Th10", 15);
        textures.Add("Th20", 16);
        textures.Add("Th25", 17);
        textures.Add("Th30", 18);
        textures.Add("Th40", 19);
    }

    internal static int ParseUnderline(string name, object current, bool exact)
    {
        int value = underlines.FindId(name);

        // A non-exact match collapses to 0 when it is Underline.Single or equals current, and to
        // int.MinValue otherwise. With current null and a non-Single match, the result is
        // int.MinValue. Exact mode and misses return the lookup value unchanged.
        if (value != int.MinValue && !exact)
        {
            Underline underline = (Underline)value;
            if (underline == Underline.Single || (current != null && (Underline)current == underline))
            {
                value = 0;
            }
            else
            {
                value = int.MinValue;
            }
        }

        return value;
    }

    internal static string FormatUnderline(ZenbeMex.Underline underline) { return underlines.FindName((int)underline); }

    internal static int ParseTexture(string name) { return textures.FindId(name); }

    internal static string FormatTexture(ZenbeMex.TextureIndex texture) { return textures.FindName((int)texture); }

    internal static string FormatEmphasis(ZenbeMex.EmphasisMark mark)
    {
        switch (mark)
        {
            case EmphasisMark.OverWhiteCircle:
                return "Dot";
            case EmphasisMark.OverComma:
                return "Comma";
            case EmphasisMark.OverSolidCircle:
                return "Circle";
            case EmphasisMark.UnderSolidCircle:
                // The same string table entry is checked in ParseEmphasis, so this mark
                // round-trips.
                return StringTable.cgza(1247290005);
            default:
                // None and other marks format as an empty string, which ParseEmphasis maps back to
                // None.
                return string.Empty;
        }
    }

    internal static string FormatFontEffect(BorderSettings effect)
    {
        if (effect.bkdv())
        {
            // When bkdv holds, the output is just "1" or "0" taken from bkdy. Otherwise bkdx is
            // written as quoted hex, so 255 gives 'FF'.
            return string.Format("{0}", effect.bkdy() ? 1 : 0);
        }
        else
        {
            return string.Format("'{0:X}'", (int)effect.bkdx());
        }
    }

    internal static ZenbeMex.EmphasisMark ParseEmphasis(string name)
    {
        switch (name)
        {
            case "Dot":
                return EmphasisMark.OverWhiteCircle;
            case "Comma":
                return EmphasisMark.OverComma;
            case "Circle":
                return EmphasisMark.OverSolidCircle;
            default:
                // Any name not matched, including the empty string, becomes EmphasisMark.None.
                return name == StringTable.cgza(1247290005) ? EmphasisMark.UnderSolidCircle : EmphasisMark.None;
        }
    }
}
