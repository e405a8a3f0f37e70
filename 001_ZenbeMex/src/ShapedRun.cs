/*
 * Holds the result of shaping one text: its glyph runs, source text, font, a flag and two sizes.
 * The predicates scan every run, and Scale builds a new instance with horizontally scaled glyph
 * widths. Instances are not modified after construction; the list passed in is kept as given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Shaping;

internal sealed class ShapedRun
{
    private readonly string text;
    private readonly FontRun font;
    private readonly bool isEnabled;
    private readonly SizeF size;
    private readonly SizeF layoutSize;
    private readonly List<GlyphRun> runs;

    public ShapedRun(List<GlyphRun> runs, string text, FontRun font, bool isEnabled, SizeF size, SizeF layoutSize)
    {
        this.runs = runs;
        this.text = text;
        this.font = font;
        this.isEnabled = isEnabled;
        this.size = size;
        this.layoutSize = layoutSize;
    }

    public string GetText()
    {
        return text;
    }

    public FontRun GetFont()
    {
        return font;
    }

    public bool IsEnabled()
    {
        return isEnabled;
    }

    public SizeF GetSize()
    {
        return size;
    }

    public SizeF GetLayoutSize()
    {
        return layoutSize;
    }

    public List<GlyphRun> GetClusters()
    {
        return runs;
    }

    /// <summary>
    /// True only if every run has dlyx equal to zero, uses this instance's font object itself and
    /// passes dlza, and the runs' dlyz texts joined together equal the text under ordinal
    /// comparison. With an empty run list, the result is true only for empty text.
    /// </summary>
    public bool IsUnmodified()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(GetText().Length);
        foreach (GlyphRun txt in GetClusters())
        {
            if (txt.dlyx() != 0f || !ReferenceEquals(txt.dlyu(), GetFont()))
                return false;

            sb.Append(txt.dlyz());
            if (!txt.dlza())
                return false;
        }

        return sb.ToString().Equals(GetText(), StringComparison.Ordinal);
    }

    /// <summary>
    /// True for an empty run list; otherwise it stops at the first run whose dlzc is false.
    /// </summary>
    public bool HasAllGlyphs()
    {
        foreach (GlyphRun txt in GetClusters())
        {
            if (!txt.dlzc())
                return false;
        }

        return true;
    }

    /// <summary>
    /// Like HasAllGlyphs, but tests dlzb on every run, and is also true for an empty list.
    /// </summary>
    public bool HasAllMetrics()
    {
        foreach (GlyphRun txt in GetClusters())
        {
            if (!txt.dlzb())
                return false;
        }

        return true;
    }

    /// <summary>
    /// Only horizontal measures scale. Each glyph width is recomputed from its run's font and size,
    /// multiplied by scale, and paired with GetIndexAt of that width cast to short. Glyph indices,
    /// codepoints, dlyw and dlyx are kept. For example, scale 2 turns size 100x20 into 200x20.
    /// </summary>
    public ShapedRun Scale(float scale)
    {
        List<GlyphRun> outTxts = new List<GlyphRun>(GetClusters().Count);
        foreach (GlyphRun inTxt in GetClusters())
        {
            Cluster[] outClusters = new Cluster[inTxt.dlyv().Length];

            for (int i = 0; i < inTxt.dlyv().Length; i++)
            {
                Cluster inClus = inTxt.dlyv()[i];

                Glyph[] outGlyphs = new Glyph[inClus.Glyphs.Length];

                for (int j = 0; j < inClus.Glyphs.Length; j++)
                {
                    Glyph inGl = inClus.Glyphs[j];

                    float w = inGl.GetWidth(inTxt.dlyu().GetFont().clba(), inTxt.dlyu().GetSize());
                    w *= scale;
                    short w01 = (short)inTxt.dlyu().GetIndexAt(w);

                    outGlyphs[j] = GlyphFactory.crjx(inGl.GlyphIndex, w, w01);
                }

                outClusters[i] = new Cluster(inClus.Codepoints, outGlyphs);
            }

            outTxts.Add(new GlyphRun(inTxt.dlyu(), outClusters, inTxt.dlyw(), inTxt.dlyx()));
        }

        return new ShapedRun(outTxts, GetText(), GetFont(), IsEnabled(), new SizeF(GetSize().Width * scale, GetSize().Height), new SizeF(GetLayoutSize().Width * scale, GetLayoutSize().Height));
    }
}
