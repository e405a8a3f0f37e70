/*
 * Translates between style names and numeric codes for cell vertical alignment, text orientation,
 * texture, shading pattern and border width, with NameCodeTable lookups in both directions. The
 * static constructor fills every table once, before first use, with names from StringTable2. Where
 * a method takes a bool, true selects an alternate name set that maps to the same codes, except
 * that the alternate border widths have two extra codes. Shading patterns use fallback lookups, so
 * unknown input yields 0 or an empty string instead of going through GetCode or GetName.
 */
using System.Web.UI.WebControls;

internal static class StyleCodeWriter
{
    /// <summary>
    /// Names for codes 0, 1 and 2; the alternate table below maps other names to the same three
    /// codes.
    /// </summary>
    private static readonly NameCodeTable verticalAlignmentCodes;

    private static readonly NameCodeTable altVerticalAlignmentCodes;

    /// <summary>
    /// Codes 0, 1, 3, 4 and 5; no name is registered for 2.
    /// </summary>
    private static readonly NameCodeTable textOrientationCodes;

    /// <summary>
    /// Twelve names for codes 14 to 25; the alternate table covers the same codes with other names.
    /// </summary>
    private static readonly NameCodeTable textureCodes;

    private static readonly NameCodeTable altTextureCodes;

    /// <summary>
    /// Codes 0 to 12, with the empty string as the name for 0.
    /// </summary>
    private static readonly NameCodeTable shadingPatternCodes;

    /// <summary>
    /// Six codes from 3110 to 3160 in steps of 10.
    /// </summary>
    private static readonly NameCodeTable borderWidthCodes;

    /// <summary>
    /// The same six codes plus 3200 and 3210, which have no name in borderWidthCodes.
    /// </summary>
    private static readonly NameCodeTable altBorderWidthCodes;

    static StyleCodeWriter()
    {
        verticalAlignmentCodes = new NameCodeTable();
        altVerticalAlignmentCodes = new NameCodeTable();
        textOrientationCodes = new NameCodeTable();
        textureCodes = new NameCodeTable();
        altTextureCodes = new NameCodeTable();
        shadingPatternCodes = new NameCodeTable();
        borderWidthCodes = new NameCodeTable();
        altBorderWidthCodes = new NameCodeTable();
        verticalAlignmentCodes.Add(StringTable2.Lookup(-2076647436), 0);
        verticalAlignmentCodes.Add(StringTable2.Lookup(-2076647909), 1);
        verticalAlignmentCodes.Add(StringTable2.Lookup(-2076647926), 2);
        altVerticalAlignmentCodes.Add(StringTable2.Lookup(-2076647879), 0);
        altVerticalAlignmentCodes.Add(StringTable2.Lookup(-2076647896), 1);
        altVerticalAlignmentCodes.Add(StringTable2.Lookup(-2076647841), 2);
        textOrientationCodes.Add(StringTable2.Lookup(-2076647858), 0);
        textOrientationCodes.Add(StringTable2.Lookup(-2076647810), 3);
        textOrientationCodes.Add(StringTable2.Lookup(-2076647826), 1);
        textOrientationCodes.Add(StringTable2.Lookup(-2076647778), 4);
        textOrientationCodes.Add(StringTable2.Lookup(-2076647795), 5);
        textureCodes.Add(StringTable2.Lookup(-2076622479), 20);
        textureCodes.Add(StringTable2.Lookup(-2076622379), 21);
        textureCodes.Add(StringTable2.Lookup(-2076622496), 22);
        textureCodes.Add(StringTable2.Lookup(-2076622441), 23);
        textureCodes.Add(StringTable2.Lookup(-2076622458), 24);
        textureCodes.Add(StringTable2.Lookup(-2076622823), 25);
        textureCodes.Add(StringTable2.Lookup(-2076622509), 14);
        textureCodes.Add(StringTable2.Lookup(-2076622833), 15);
        textureCodes.Add(StringTable2.Lookup(-2076622011), 16);
        textureCodes.Add(StringTable2.Lookup(-2076621974), 17);
        textureCodes.Add(StringTable2.Lookup(-2076621921), 18);
        textureCodes.Add(StringTable2.Lookup(-2076621940), 19);
        altTextureCodes.Add(StringTable2.Lookup(-2076647748), 20);
        altTextureCodes.Add(StringTable2.Lookup(-2076647773), 21);
        altTextureCodes.Add(StringTable2.Lookup(-2076647725), 22);
        altTextureCodes.Add(StringTable2.Lookup(-2076647742), 23);
        altTextureCodes.Add(StringTable2.Lookup(-2076647695), 24);
        altTextureCodes.Add(StringTable2.Lookup(-2076647712), 25);
        altTextureCodes.Add(StringTable2.Lookup(-2076651242), 14);
        altTextureCodes.Add(StringTable2.Lookup(-2076651259), 15);
        altTextureCodes.Add(StringTable2.Lookup(-2076651221), 16);
        altTextureCodes.Add(StringTable2.Lookup(-2076651176), 17);
        altTextureCodes.Add(StringTable2.Lookup(-2076651187), 18);
        altTextureCodes.Add(StringTable2.Lookup(-2076651150), 19);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651162), 5);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651128), 6);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651086), 7);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651045), 8);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651060), 2);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651023), 1);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651034), 4);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651500), 3);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651462), 10);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651479), 9);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651432), 12);
        shadingPatternCodes.Add(StringTable2.Lookup(-2076651441), 11);
        // Registering the empty name makes "" and code 0 map to each other, which matches the
        // fallbacks in FromShadingPattern and ToShadingPattern.
        shadingPatternCodes.Add("", 0);
        borderWidthCodes.Add(StringTable2.Lookup(-2076622787), 3120);
        borderWidthCodes.Add(StringTable2.Lookup(-2076622776), 3140);
        borderWidthCodes.Add(StringTable2.Lookup(-2076622693), 3110);
        borderWidthCodes.Add(StringTable2.Lookup(-2076622640), 3130);
        borderWidthCodes.Add(StringTable2.Lookup(-2076619211), 3160);
        borderWidthCodes.Add(StringTable2.Lookup(-2076619197), 3150);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622802), 3120);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622727), 3140);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622700), 3110);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622655), 3130);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622531), 3160);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622548), 3150);
        // Only the alternate table knows these two codes, so FromBorderWidth with e false has no
        // entry for them.
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622621), 3200);
        altBorderWidthCodes.Add(StringTable2.Lookup(-2076622052), 3210);
    }

    /// <summary>
    /// e picks the alternate names; both tables return codes 0 to 2.
    /// </summary>
    internal static int ToCellAlignment(string d, bool e)
    {
        if (!e) return verticalAlignmentCodes.GetCode(d);
        return altVerticalAlignmentCodes.GetCode(d);
    }

    /// <summary>
    /// The enum's numeric value is used as the code directly, so its members must line up with 0 to
    /// 2.
    /// </summary>
    internal static string FromCellAlignment(ZenbeMex.Tables.CellVerticalAlignment d, bool e)
    {
        if (!e) return verticalAlignmentCodes.GetName((int)d);
        return altVerticalAlignmentCodes.GetName((int)d);
    }

    internal static int ToTextOrientation(string d)
    {
        return textOrientationCodes.GetCode(d);
    }

    /// <summary>
    /// The enum value is cast straight to a code; a value of 2 has no registered name.
    /// </summary>
    internal static string FromTextOrientation(ZenbeMex.TextOrientation d)
    {
        return textOrientationCodes.GetName((int)d);
    }

    internal static int ToTextureIndex(string d, bool e)
    {
        if (!e) return textureCodes.GetCode(d);
        return altTextureCodes.GetCode(d);
    }

    /// <summary>
    /// As with cell alignment, the enum value must equal a code from 14 to 25.
    /// </summary>
    internal static string FromTextureIndex(ZenbeMex.TextureIndex d, bool e)
    {
        if (!e) return textureCodes.GetName((int)d);
        return altTextureCodes.GetName((int)d);
    }

    /// <summary>
    /// Codes without a name yield string.Empty instead of a lookup failure; code 0 also yields ""
    /// through its own entry.
    /// </summary>
    internal static string FromShadingPattern(TableLayoutKind d)
    {
        return shadingPatternCodes.GetNameOr((int)d, string.Empty);
    }

    /// <summary>
    /// Unknown names fall back to code 0, the same code the empty name maps to, so blank and
    /// unrecognized input read alike.
    /// </summary>
    internal static TableLayoutKind ToShadingPattern(string d)
    {
        return (TableLayoutKind)shadingPatternCodes.GetCodeOr(d, 0);
    }

    /// <summary>
    /// The alternate table also accepts the names for 3200 and 3210.
    /// </summary>
    internal static int ToBorderWidth(string d, bool e)
    {
        if (!e) return borderWidthCodes.GetCode(d);
        return altBorderWidthCodes.GetCode(d);
    }

    internal static string FromBorderWidth(int d, bool e)
    {
        if (!e) return borderWidthCodes.GetName(d);
        return altBorderWidthCodes.GetName(d);
    }
}
