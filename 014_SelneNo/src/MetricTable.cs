/*
 * Looks up a kerning adjustment in an array of glyph coverage entries.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class MetricTable
{
    [JsonProperty]
    internal GlyphCoverage[] entries;

    internal MetricTable(GlyphCoverage[] entries)
    {
        this.entries = entries;
    }

    internal float GetKerning(int colorDepth, int colorType, string colorTypeAsalue, string colorDepthAsalue)
    {
        // A linear scan: the first entry that passes both checks wins, later matches are ignored,
        // and no match returns 0.
        for (int i = 0; i < entries.Length; i++)
        {
            if (entries[i].ContainsGlyph(colorDepth, colorTypeAsalue) && entries[i].ContainsNextGlyph(colorType, colorDepthAsalue))
            {
                return entries[i].GetKerningAdjust();
            }
        }

        return 0;
    }
}
