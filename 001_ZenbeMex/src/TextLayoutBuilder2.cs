/*
 * Turns either raw glyph ids or text into a ShapedLine. Each static entry point fills a builder
 * with a ShapedRun, optional per-code-point positions and extra spacing. Layout then converts the
 * run's GlyphRun3 pieces into GlyphRun objects, and Build measures them; Build reads mGlyphRuns,
 * so Layout must run first. When positions are present, they decide both the advances and the
 * measured size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZenbeMex.Shaping;

internal sealed partial class TextLayoutBuilder2
{
    /// <summary>
    /// Relative steps, consumed one per code point; null means each cluster advances by its own
    /// width.
    /// </summary>
    private PointList2 mPositions;

    /// <summary>
    /// Extra horizontal advance added to every cluster; zero with no positions lets Layout skip
    /// per-cluster work.
    /// </summary>
    private float mSpacing;

    private ShapedRun mRun;

    private List<GlyphRun> mGlyphRuns;

    public TextLayoutBuilder2()
    {
    }

    public static ShapedLine CreateFromGlyphs(int[] glyphs, PointList2 positions, FontBase font)
    {
        if (glyphs.Length == 0)
        {
            return new ShapedLine(new List<GlyphRun>(), string.Empty, font, false, SizeF.Empty, SizeF.Empty);
        }

        TextLayoutBuilder2 builder = new TextLayoutBuilder2()
        {
            mPositions = positions,
            mSpacing = 0f,
            mRun = CreateRun(glyphs, font)
        };
        builder.Layout();
        return builder.Build();
    }

    public static ShapedLine CreateFromText(
        string text,
        bool hasNulChar,
        bool isRightToLeft,
        PointList2 positions,
        float spacing,
        FontBase font,
        IFontFactory fontFactory,
        IGlyphShaper shaper)
    {
        // Control characters become spaces before the validity check and shaping, so a tab between
        // two letters turns into a space. hasNulChar travels separately because any NUL is
        // replaced too.
        text = ReplaceControlChars(text);
        if (!StringHelper.IsValid(text))
        {
            return new ShapedLine(new List<GlyphRun>(), text, font, hasNulChar, SizeF.Empty, SizeF.Empty);
        }

        TextLayoutBuilder2 builder = new TextLayoutBuilder2()
        {
            mPositions = positions,
            mSpacing = spacing,
            mRun = RunFactory.Create(font, text, hasNulChar, isRightToLeft, fontFactory, shaper)
        };
        builder.Layout();
        return builder.Build();
    }

    private ShapedLine Build()
    {
        // The base size comes from the positions when given, otherwise from the laid-out runs. The
        // final size adds the font's line gap to the height, so (120, 0) with a gap of 3 gives
        // (120, 3).
        SizeF preambleSize = mPositions != null ? MeasurePositions(mPositions) : MeasureGlyphRuns(mGlyphRuns);
        SizeF size = AddLineGap(preambleSize, mRun.GetFont());
        return new ShapedLine(mGlyphRuns, mRun.GetText(), mRun.GetFont(), mRun.HasNulChar(), preambleSize, size);
    }

    private static SizeF AddLineGap(SizeF size, FontBase font)
    {
        return new SizeF(size.Width, size.Height + font.GetLineGap());
    }

    /// <summary>
    /// Positions are relative steps, so the running sums are tracked and their maxima kept. For
    /// example, (10,0), (5,2), (-3,0) gives x sums 10, 15, 12 and y sums 0, 2, 2, so the result is
    /// (15, 2). Starting at zero keeps the result from going negative.
    /// </summary>
    private static SizeF MeasurePositions(PointList2 positions)
    {
        float maxX = 0f;
        float maxY = 0f;
        float x = 0f;
        float y = 0f;
        for (int i = 0; i < positions.Count(); i++)
        {
            x += positions[i].X;
            y += positions[i].Y;
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
        }

        return new SizeF(maxX, maxY);
    }

    private static SizeF MeasureGlyphRuns(List<GlyphRun> runs)
    {
        float maxWidth = 0f;
        float maxHeight = 0f;
        float width = 0f;
        float height = 0f;
        foreach (GlyphRun run in runs)
        {
            width += run.GetWidth();
            height += run.GetHeight();
            maxWidth = Math.Max(maxWidth, width);
            maxHeight = Math.Max(maxHeight, height);
        }

        return new SizeF(maxWidth, maxHeight);
    }

    /// <summary>
    /// Builds one left-to-right run with one cluster per glyph. Each cluster holds the glyph's
    /// mapped code point and a single glyph with its index and advance. A code point of 0 appears
    /// as '?' in both the text and the cluster.
    /// </summary>
    private static ShapedRun CreateRun(int[] glyphs, FontBase font)
    {
        StyleMap glyphMap = font.GetFontData().GetGlyphMap();
        List<Cluster> clusters = new List<Cluster>();
        StringBuilder text = new StringBuilder();

        foreach (int glyphId in glyphs)
        {
            GlyphEntry entry = glyphMap.GetOrDefault(glyphId);
            int codePoint = entry.GetCodePoint();
            if (codePoint == 0)
            {
                codePoint = '?';
            }

            UnicodeHelper2.AppendCodePoint(text, codePoint);
            clusters.Add(new Cluster(
                new int[] { codePoint },
                new Glyph[] { new Glyph(entry.GetGlyphIndex(), (short)entry.GetAdvance(), 0, 0) }));
        }

        List<GlyphRun3> runs = new List<GlyphRun3>()
        {
            new GlyphRun3(text.ToString(), false, font, clusters.ToArray(), 0)
        };
        return new ShapedRun(text.ToString(), font, false, runs);
    }

    private void Layout()
    {
        mGlyphRuns = new List<GlyphRun>(mRun.GetRuns().Count);

        // Without positions or spacing, each shaped run is copied across unchanged at offset zero.
        if (mPositions == null && MathUtil.IsZero(mSpacing))
        {
            foreach (GlyphRun3 run in mRun.GetRuns())
            {
                mGlyphRuns.Add(new GlyphRun(run, 0f));
            }

            return;
        }

        float offset = 0f;
        foreach (GlyphRun3 run in mRun.GetRuns())
        {
            // Each run's returned vertical advance becomes the next run's offset. Runs whose first
            // code point is Arabic stay whole; the others may split.
            offset = IsArabic(run) ? LayoutWhole(run, offset) : LayoutSplit(run, offset);
        }
    }

    private static bool IsArabic(GlyphRun3 run)
    {
        return UnicodeHelper2.IsArabicRange(UnicodeHelper2.GetCodePointAt(run.GetText(), 0));
    }

    private float LayoutWhole(GlyphRun3 run, float offset)
    {
        List<Cluster> clusters = new List<Cluster>(run.GetClusters());
        float advanceX = 0f;
        float advanceY = 0f;
        float width = 0f;
        ShapingCursor cursor = mPositions != null
            ? new ShapingCursor(mPositions, run.GetStart(), run.IsRightToLeft(), run.GetClusters())
            : null;

        foreach (Cluster cluster in run.GetClusters())
        {
            PointF advance = GetAdvance(cursor, cluster, run.GetFont());
            advanceX += advance.X;
            advanceY += advance.Y;
            width += GetClusterWidth(cluster, run.GetFont());
        }

        // Any gap between the summed advances and the natural widths goes onto the last cluster
        // only. For example, widths 10, 10, 10 with spacing 2 advance 36, so the last cluster
        // becomes 16 wide. An empty run gives a difference of zero, so the last index is never
        // read.
        float difference = advanceX - width;
        if (!MathUtil.IsZero(difference))
        {
            Cluster last = clusters[clusters.Count - 1];
            float lastWidth = GetClusterWidth(last, run.GetFont());
            clusters[clusters.Count - 1] = ClusterFactory.WithAdvance(run.GetFont(), last, lastWidth + difference);
        }

        mGlyphRuns.Add(new GlyphRun(run.GetFont(), clusters.ToArray(), run.IsRightToLeft(), offset));
        return advanceY;
    }

    private float LayoutSplit(GlyphRun3 run, float offset)
    {
        List<Cluster> clusters = new List<Cluster>(run.GetClusters().Length);
        float runOffset = offset;
        float advanceY = 0f;
        ShapingCursor cursor = mPositions != null
            ? new ShapingCursor(mPositions, run.GetStart(), run.IsRightToLeft(), run.GetClusters())
            : null;

        foreach (Cluster cluster in run.GetClusters())
        {
            PointF advance = GetAdvance(cursor, cluster, run.GetFont());
            // advanceY is replaced for each cluster rather than summed, so the return value is the
            // last cluster's vertical advance, or zero when there are no clusters.
            advanceY = advance.Y;
            clusters.Add(ClusterFactory.WithAdvance(run.GetFont(), cluster, advance.X));

            // A nonzero vertical step closes the current piece, including this cluster, and the
            // next piece starts at that step. For example, clusters with Y steps 0, 4, 0 give [A,
            // B] at the incoming offset and [C] at 4.
            if (!MathUtil.IsZero(advanceY))
            {
                mGlyphRuns.Add(new GlyphRun(run.GetFont(), clusters.ToArray(), run.IsRightToLeft(), runOffset));
                clusters.Clear();
                runOffset = advanceY;
            }
        }

        if (clusters.Count > 0)
        {
            mGlyphRuns.Add(new GlyphRun(run.GetFont(), clusters.ToArray(), run.IsRightToLeft(), runOffset));
        }

        return advanceY;
    }

    private PointF GetAdvance(ShapingCursor cursor, Cluster cluster, FontBase font)
    {
        if (cursor == null)
        {
            return new PointF(GetClusterWidth(cluster, font) + mSpacing, 0f);
        }

        // One position is consumed per code point. A two-code-point cluster with steps (5,0) and
        // (6,0) and spacing 1 therefore advances (12,0).
        PointF advance = new PointF(mSpacing, 0f);
        for (int i = 0; i < cluster.Codepoints.Length; i++)
        {
            PointF next = cursor.Next();
            advance = new PointF(advance.X + next.X, advance.Y + next.Y);
        }

        return advance;
    }

    private float GetClusterWidth(Cluster cluster, FontBase font)
    {
        return cluster.GetWidth(font.GetFontData().GetUnitsPerEm(), font.GetSize());
    }

    private static string ReplaceControlChars(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            result.Append(IsControlChar(c) ? ' ' : c);
        }

        return result.ToString();
    }

    private static bool IsControlChar(char c)
    {
        // Covers the C0 controls 0–31, plus DEL and the C1 controls 127–159.
        return (c >= 0 && c <= 31) || (c >= 127 && c <= 159);
    }

    private sealed partial class ShapingCursor
    {
        private int mIndex;

        private readonly PointList2 mPositions;

        private readonly bool mIsRightToLeft;

        public ShapingCursor(PointList2 positions, int start, bool isRightToLeft, Cluster[] clusters)
        {
            mPositions = positions;
            mIsRightToLeft = isRightToLeft;
            // Right-to-left runs compute their starting index from the run start and its clusters
            // instead of using the start directly.
            mIndex = isRightToLeft ? GetRightToLeftStart(start, clusters) : start;
        }
    }
}
