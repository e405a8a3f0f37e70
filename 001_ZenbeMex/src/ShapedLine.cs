/*
 * Immutable result of shaping a text: glyph runs, the source text, the font, a wrapped flag and
 * two sizes. HasOnlyDefaultGlyphs checks whether the runs reproduce the text exactly in this
 * line's font. AllRunsPositioned and AllRunsMeasured check per-run flags. Scaled builds a new line
 * whose glyph widths and size widths are multiplied by a factor, while text, font, wrapped flag,
 * heights and code points stay the same.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

#endregion Usings

/// <remarks>
///     This sealed class implements some simple DTO-like behavior for storing results from native shaping
///     of a text. Describes a whole sequence glyphs.
/// </remarks>
/// <threadsafety instance="true" />
internal sealed class ShapedLine
{
    private readonly string text;
    private readonly FontBase font;
    private readonly bool wrapped;
    private readonly SizeF layoutSize;
    private readonly SizeF maxSize;
    private readonly List<GlyphRun> runs;

    public ShapedLine(List<GlyphRun> runs,
        string text,
        FontBase font,
        bool wrapped,
        SizeF layoutSize,
        SizeF maxSize)
    {
        this.runs = runs;
        this.text = text;
        this.font = font;
        this.wrapped = wrapped;
        this.layoutSize = layoutSize;
        this.maxSize = maxSize;
    }

    public string GetText()
    {
        return text;
    }

    public FontBase GetFont()
    {
        return font;
    }

    public bool GetWrapped()
    {
        return wrapped;
    }

    public SizeF GetLayoutSize()
    {
        return layoutSize;
    }

    public SizeF GetMaxSize()
    {
        return maxSize;
    }

    public List<GlyphRun> GetRuns()
    {
        return runs;
    }

    /// <summary>
    /// Fails at the first run whose bovh is nonzero, whose font differs from this line's font, or
    /// whose bovk is false. Otherwise the runs' bovj texts, joined in order, must equal the text
    /// ordinally. With no runs, the result is true only for empty text.
    /// </summary>
    public bool HasOnlyDefaultGlyphs()
    {
        var builder = new StringBuilder(GetText().Length);

        foreach (GlyphRun glyphRun in GetRuns())
        {
            // if there is at least one illegal glyph - not exactly native, need fallback.
            if (glyphRun.bovh() != 0 || glyphRun.bove() != GetFont())
                return false;

            // The run's text is appended before bovk is checked, but a failing bovk returns false
            // at once anyway.
            builder.Append(glyphRun.bovj());

            if (!glyphRun.bovk())
                return false;
        }

        return builder.ToString().Equals(GetText(), StringComparison.Ordinal);
    }

    public bool AllRunsPositioned()
    {
        // With no runs, this returns true.
        foreach (GlyphRun glyphRun in GetRuns())
        {
            if (!glyphRun.bovm())
                return false;
        }

        return true;
    }

    public bool AllRunsMeasured()
    {
        // With no runs, this returns true.
        foreach (GlyphRun glyphRun in GetRuns())
        {
            if (!glyphRun.bovl())
                return false;
        }

        return true;
    }

    /// <summary>
    /// For example, factor 1.5 turns a layout size of 100×20 into 150×20; heights are never scaled.
    /// </summary>
    public ShapedLine Scaled(float factor)
    {
        var newGlyphSets = new List<GlyphRun>(GetRuns().Count);

        foreach (GlyphRun glyphSet in GetRuns())
        {
            var glyphSetClusterList = new ZenbeMex.Shaping.Cluster[glyphSet.bovf().Length];
            for (int i = 0; i < glyphSet.bovf().Length; i++)
            {
                var newCluster = glyphSet.bovf()[i];
                var newClusterGlyphList = new ZenbeMex.Shaping.Glyph[newCluster.Glyphs.Length];
                for (int j = 0; j < newCluster.Glyphs.Length; j++)
                {
                    var newGlyph = newCluster.Glyphs[j];
                    // The glyph width is taken from GetWidth with the run font's own arguments,
                    // then multiplied by factor. Its font advance is recomputed from the scaled
                    // width through cfvs and cast to short.
                    float newGlyphKoef = (float)newGlyph.GetWidth(glyphSet.bove().cfvr().adcc(), glyphSet.bove().cfvw());
                    newGlyphKoef *= factor;
                    short newFontAdvance = (short)glyphSet.bove().cfvs(newGlyphKoef);

                    newClusterGlyphList[j] = ClusterFactory.akdd(newGlyph.GlyphIndex, newGlyphKoef, newFontAdvance);
                }
                glyphSetClusterList[i] = new ZenbeMex.Shaping.Cluster(newCluster.Codepoints, newClusterGlyphList);
            }

            // The font, bovg and bovh of each run are carried over; only the glyph widths and
            // advances change.
            newGlyphSets.Add(new GlyphRun(glyphSet.bove(), glyphSetClusterList, glyphSet.bovg(), glyphSet.bovh()));
        }

        return new ShapedLine(
            newGlyphSets,
            GetText(),
            GetFont(),
            GetWrapped(),
            new SizeF(GetLayoutSize().Width * factor, GetLayoutSize().Height),
            new SizeF(GetMaxSize().Width * factor, GetMaxSize().Height));
    }
}
