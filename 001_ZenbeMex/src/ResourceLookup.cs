/*
 * Maps each AlignmentKind to a font name, an internal font name and a FontStyle through three
 * static dictionaries, with one lookup method per dictionary. All three dictionaries hold the same
 * fourteen kinds, so a kind that one lookup accepts is accepted by the other two. Lookups never
 * fall back to a default and instead throw for an unknown kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Contains list of font mappings and methods for searching between them.
/// </summary>
internal sealed class ResourceLookup
{
    public ResourceLookup() { }

    /// <summary>
    /// Names per kind: each of the fourteen kinds has its own string id, except Monospace and Math,
    /// which use the same ids as in the internal table.
    /// </summary>
    private static readonly Dictionary<AlignmentKind, String> FAMILY_STYLES = new Dictionary<AlignmentKind, String>()
    {
        { AlignmentKind.Serif, StringTable.cgza(1247091576) },
        { AlignmentKind.Serif_Bold, StringTable.cgza(1247091536) },
        { AlignmentKind.Serif_Italic, StringTable.cgza(1247091560) },
        { AlignmentKind.Serif_Bold_Italic, StringTable.cgza(1247091515) },
        { AlignmentKind.Sans_serif, StringTable.cgza(1247091350) },
        { AlignmentKind.Sans_serif_Bold, StringTable.cgza(1247091305) },
        { AlignmentKind.Sans_serif_Italic, StringTable.cgza(1247091332) },
        { AlignmentKind.Sans_serif_Bold_Italic, StringTable.cgza(1247091288) },
        { AlignmentKind.Monospace, StringTable.cgza(1247146249) },
        { AlignmentKind.Monospace_Bold, StringTable.cgza(1247091417) },
        { AlignmentKind.Monospace_Italic, StringTable.cgza(1247091470) },
        { AlignmentKind.Monospace_Bold_Italic, StringTable.cgza(1247091368) },
        { AlignmentKind.Math, StringTable.cgza(1247146819) },
        { AlignmentKind.Fantasy, StringTable.cgza(1246957018) }
    };

    /// <summary>
    /// Internal names are shared per family: all four Serif kinds map to one id, and likewise all
    /// four Sans_serif and all four Monospace kinds, while Math and Fantasy each keep their own id.
    /// </summary>
    private static readonly Dictionary<AlignmentKind, String> INTERNAL_FAMILY_STYLES = new Dictionary<AlignmentKind, String>()
    {
        { AlignmentKind.Serif, StringTable.cgza(1247149746) },
        { AlignmentKind.Serif_Bold, StringTable.cgza(1247149746) },
        { AlignmentKind.Serif_Italic, StringTable.cgza(1247149746) },
        { AlignmentKind.Serif_Bold_Italic, StringTable.cgza(1247149746) },
        { AlignmentKind.Sans_serif, StringTable.cgza(1247023730) },
        { AlignmentKind.Sans_serif_Bold, StringTable.cgza(1247023730) },
        { AlignmentKind.Sans_serif_Italic, StringTable.cgza(1247023730) },
        { AlignmentKind.Sans_serif_Bold_Italic, StringTable.cgza(1247023730) },
        { AlignmentKind.Monospace, StringTable.cgza(1247146249) },
        { AlignmentKind.Monospace_Bold, StringTable.cgza(1247146249) },
        { AlignmentKind.Monospace_Italic, StringTable.cgza(1247146249) },
        { AlignmentKind.Monospace_Bold_Italic, StringTable.cgza(1247146249) },
        { AlignmentKind.Math, StringTable.cgza(1247146819) },
        { AlignmentKind.Fantasy, StringTable.cgza(1246957007) }
    };

    /// <summary>
    /// Style flags: the Bold_Italic kinds combine Bold and Italic into one value, and Math and
    /// Fantasy are Regular like the plain kinds.
    /// </summary>
    private static readonly Dictionary<AlignmentKind, FontStyle> FAMILY_STYLE_ATTRIBUTES = new Dictionary<AlignmentKind, FontStyle>()
    {
        { AlignmentKind.Serif, FontStyle.Regular },
        { AlignmentKind.Serif_Bold, FontStyle.Bold },
        { AlignmentKind.Serif_Italic, FontStyle.Italic },
        { AlignmentKind.Serif_Bold_Italic, FontStyle.Bold | FontStyle.Italic },
        { AlignmentKind.Sans_serif, FontStyle.Regular },
        { AlignmentKind.Sans_serif_Bold, FontStyle.Bold },
        { AlignmentKind.Sans_serif_Italic, FontStyle.Italic },
        { AlignmentKind.Sans_serif_Bold_Italic, FontStyle.Bold | FontStyle.Italic },
        { AlignmentKind.Monospace, FontStyle.Regular },
        { AlignmentKind.Monospace_Bold, FontStyle.Bold },
        { AlignmentKind.Monospace_Italic, FontStyle.Italic },
        { AlignmentKind.Monospace_Bold_Italic, FontStyle.Bold | FontStyle.Italic },
        { AlignmentKind.Math, FontStyle.Regular },
        { AlignmentKind.Fantasy, FontStyle.Regular }
    };
    /// <summary>
    /// Gets font name from font mapping by given font family.
    /// </summary>
    /// <param name="familyKind">Font family.</param>
    /// <returns>Font name.</returns>
    internal static String GetMessage(AlignmentKind familyKind)
    {
        // TryGetValue turns a kind missing from the table, such as an integer cast to
        // AlignmentKind outside the fourteen, into ArgumentOutOfRangeException rather than
        // KeyNotFoundException.
        if (FAMILY_STYLES.TryGetValue(familyKind, out String result))
            return result;
        else
            throw new ArgumentOutOfRangeException("familyKind");
    }

    /// <summary>
    /// Gets internal font name from font mapping by given font family.
    /// </summary>
    /// <param name="familyKind">Font family.</param>
    /// <returns>Internal font name.</returns>
    internal static String GetFallbackMessage(AlignmentKind familyKind)
    {
        // Same lookup rule as GetMessage; here the different styles of one family return the same
        // name.
        if (INTERNAL_FAMILY_STYLES.TryGetValue(familyKind, out String result))
            return result;
        else
            throw new ArgumentOutOfRangeException("familyKind");
    }

    /// <summary>
    /// Gets internal font style from font mapping by given font family.
    /// </summary>
    /// <param name="familyKind">Font family.</param>
    /// <returns>Internal font style.</returns>
    internal static FontStyle GetFontStyle(AlignmentKind familyKind)
    {
        // Same lookup rule; a bold italic kind comes back as a single combined FontStyle flag
        // value.
        if (FAMILY_STYLE_ATTRIBUTES.TryGetValue(familyKind, out FontStyle result))
            return result;
        else
            throw new ArgumentOutOfRangeException("familyKind");
    }
}
