/*
 * Resolves font style names to EmbeddedFontStyle values through one static dictionary. The static
 * constructor fills it once from three groups, legacy, primary and secondary, and several names
 * map to the same style. GetStyle falls back to Regular for any unknown name and reports a minor
 * formatting-loss warning through the parser context.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Fonts;

/// <summary>
/// Maps font style names to embedded font styles.
/// </summary>
internal sealed class EmbeddedFontStyleMap
{
    /// <summary>
    /// Uses the default string comparer, so lookups are case-sensitive and ordinal.
    /// </summary>
    private static readonly Dictionary<string, EmbeddedFontStyle> styles;

    static EmbeddedFontStyleMap()
    {
        // Dictionary.Add throws on a duplicate key, so every name must be distinct across all
        // three groups, or the type initializer fails and the class becomes unusable.
        styles = new Dictionary<string, EmbeddedFontStyle>();
        AddLegacyNames();
        AddPrimaryNames();
        AddSecondaryNames();
    }

    internal static EmbeddedFontStyle GetStyle(string name, ParserContext context)
    {
        EmbeddedFontStyle style;
        // A null name makes TryGetValue throw instead of reaching the Regular fallback.
        if (!styles.TryGetValue(name, out style))
        {
            // The unknown name is formatted into the warning text.
            context.Warn(WarningType.MinorFormattingLoss, string.Format(StringTable2.Lookup(-2076619636), name));
            style = EmbeddedFontStyle.Regular;
        }

        return style;
    }

    private static void AddPrimaryNames()
    {
        styles.Add(StringTable2.Lookup(-2076619553), EmbeddedFontStyle.Regular);
        styles.Add(StringTable2.Lookup(-2076619576), EmbeddedFontStyle.Regular);
        styles.Add(StringTable2.Lookup(-2076619523), EmbeddedFontStyle.Bold);
        styles.Add(StringTable2.Lookup(-2076619539), EmbeddedFontStyle.Italic);
        styles.Add(StringTable2.Lookup(-2076618980), EmbeddedFontStyle.BoldItalic);
        styles.Add(StringTable2.Lookup(-2076618950), EmbeddedFontStyle.BoldItalic);
    }

    private static void AddSecondaryNames()
    {
        styles.Add(StringTable2.Lookup(-2076762318), EmbeddedFontStyle.Regular);
        styles.Add(StringTable2.Lookup(-2076618969), EmbeddedFontStyle.Bold);
        styles.Add(StringTable2.Lookup(-2076618927), EmbeddedFontStyle.Italic);
        styles.Add(StringTable2.Lookup(-2076618941), EmbeddedFontStyle.BoldItalic);
    }

    private static void AddLegacyNames()
    {
        styles.Add(StringTable2.Lookup(-2076939930), EmbeddedFontStyle.Regular);
        styles.Add(StringTable2.Lookup(-2076985858), EmbeddedFontStyle.Regular);
        styles.Add(StringTable2.Lookup(-2076720487), EmbeddedFontStyle.Bold);
        styles.Add(StringTable2.Lookup(-2076720490), EmbeddedFontStyle.Italic);
        styles.Add(StringTable2.Lookup(-2076618891), EmbeddedFontStyle.BoldItalic);
        styles.Add(StringTable2.Lookup(-2076618908), EmbeddedFontStyle.BoldItalic);
    }
}
