/*
 * Two classes live here. LayoutRun hands its value to a sink on Commit, and it matches another run
 * only when both share the same key instance and approximately equal values. TextPortionLayout
 * turns a shaped text run into a tree of drawable shapes. Its constructor replaces zero scales
 * with 1 and may rescale the run. BuildResult then nests a transformed text group inside an outer
 * group that carries the brush. Inside that text group it places a shading rectangle, the cluster
 * runs from GetClusterRuns, and underline and strikethrough lines, in that order.
 */
using System;
using System.Collections.Generic;
using Drawing = System.Drawing;
using ZenbeMex.Shaping;

internal sealed class LayoutRun : RunBase
{
    /// <summary>
    /// The sink is also passed to the base class, but a copy is kept here so Commit can reach it.
    /// </summary>
    private readonly RunSink mSink;
    public LayoutRun(float limit, RunSink sink)
        : base(limit, sink)
    {
        mSink = sink;
    }

    public override void Commit()
    {
        mSink.Add(GetValue());
    }

    public override bool Matches(LayoutRun run)
    {
        // Keys are compared by reference, not by value equality, so two equal but separate key
        // objects do not match.
        return ReferenceEquals(GetKey(), run.GetKey()) && MathUtil.AreEqual(GetValue(), run.GetValue());
    }
}

internal sealed class TextPortionLayout
{
    private readonly LayoutContext6 mContext;
    private readonly ShapedRun mRun;
    private readonly Drawing.PointF mOffset;
    private readonly Glyph2 mGlyphKind;
    private readonly Brush4 mBrush;
    private readonly float mScaleX;
    private readonly float mScaleY;
    private readonly bool mKeepProportions;

    public TextPortionLayout(LayoutContext6 context, ShapedRun run, Drawing.PointF offset, Glyph2 glyphKind, float scaleX, float scaleY, bool keepProportions, Brush4 brush)
    {
        mContext = context;
        mRun = run;
        mOffset = offset;
        mGlyphKind = glyphKind;
        mKeepProportions = keepProportions;
        mBrush = brush;
        mScaleX = scaleX;
        mScaleY = scaleY;
        // GetScaledRun divides mScaleY by mScaleX, so a zero scale falls back to 1 to keep the
        // ratio finite.
        if (MathUtil.IsZero(mScaleX))
            mScaleX = 1;

        if (MathUtil.IsZero(mScaleY))
            mScaleY = 1;

        // This must come after the zero checks because GetScaledRun reads the normalised scales.
        mRun = GetScaledRun();
    }

    public static TextPortionLayout Create(IResourceLocator locator, ShapedRun run, Drawing.PointF offset, bool keepProportions, Brush4 brush)
    {
        float scaleX = locator.Load().GetDevice().GetTransform().GetM11();
        float scaleY = locator.Load().GetDevice().GetTransform().GetM22();
        // When scaling is disallowed or the text is oriented, only the sign of the device scale
        // survives. Mirroring is kept but magnitude is not: M11 = -2.5 becomes -1.
        if (!locator.Locate().GetSettings().AllowsScaling() || locator.Load().GetTextFormat().GetOrientation() != 0)
        {
            scaleX = Math.Sign(scaleX);
            scaleY = Math.Sign(scaleY);
        }

        return new TextPortionLayout(locator.Load(), run, offset, Glyph2.Horizontal, scaleX, scaleY, keepProportions, brush);
    }

    /// <summary>
    /// Returns the four corners of the run's layout box after transformation.
    /// </summary>
    public Drawing.PointF[] GetCorners()
    {
        Drawing.SizeF size = mRun.GetLayoutSize();
        AffineMatrix matrix = mContext.GetTransform(mOffset, mRun.GetLayoutSize(), mGlyphKind, mScaleX, mScaleY);
        // Corners are listed top-left, top-right, bottom-left, bottom-right in run space, then
        // mapped in place by the same transform BuildResult uses.
        Drawing.PointF[] src = new Drawing.PointF[]{new Drawing.PointF(0, 0), new Drawing.PointF(size.Width, 0),
            new Drawing.PointF(0, size.Height), new Drawing.PointF(size.Width, size.Height) };
        matrix.TransformPoints(src);
        return src;
    }

    public IEnumerable<Brush4> GetRunObjects()
    {
        AffineMatrix matrix = GetTransform();
        List<Brush4> paths = new List<Brush4>();
        GlyphMapper glyphMapper = new GlyphMapper(mContext.Font, mRun.GetText(), false, false);
        foreach (ClusterRun clusterRun in GetClusterRuns())
        {
            // Only the first code point of each cluster run is mapped to a glyph outline, and runs
            // with no mapped glyph are skipped.
            Brush4 glyph = glyphMapper.Map(CharAppender.CodePointAt(clusterRun.GetText(), 0));
            if (glyph == null)
                continue;

            // Each glyph gets its own copy of the run matrix. The cluster's own transform is
            // prepended, so it acts in run space before the run-level transform.
            AffineMatrix newMatrix = matrix.Clone();
            if (clusterRun.GetFirst() != null)
                newMatrix.Multiply(clusterRun.GetFirst(), Drawing.Drawing2D.MatrixOrder.Prepend);

            glyph.ApplyTransform(newMatrix);
            paths.Add(glyph);
        }

        return paths;
    }

    private ShapedRun GetScaledRun()
    {
        if (mKeepProportions || !mContext.GetTextFormat().IsScaled())
            return mRun;

        // With scaleX 2 and scaleY 3 the ratio is 1.5, which lies outside 1±0.05, so the run is
        // scaled by 1.5. A ratio of 1.04 leaves the run unchanged.
        float ratio = Math.Abs(mScaleY / mScaleX);
        if (!MathUtil.AreClose(ratio, 1f, 0.05f))
            return mRun.Scale(ratio);

        return mRun;
    }

    private IEnumerable<ClusterRun> GetClusterRuns()
    {
        // Whitespace-only text produces no cluster runs at all.
        if (!StringHelper.HasText(mRun.GetText().Trim()))
            return new List<ClusterRun>();

        // Unrotated text is laid out one ClusterRun per glyph run. Rotated text instead gets one
        // ClusterRun per cluster, each with its own transform.
        if (!mContext.IsRotated(mGlyphKind, mScaleX, mScaleY))
        {
            return GetWholeRuns();
        }

        Drawing.PointF pos;
        List<ClusterRun> runs;
        float width;
        bool keepClusters = !mRun.HasAllGlyphs();
        pos = Drawing.PointF.Empty;
        runs = new List<ClusterRun>();
        foreach (GlyphRun glyphRun in mRun.GetClusters())
        {
            // Baseline offsets add up on Y from one glyph run to the next, while X carries on from
            // the previous run.
            pos = new Drawing.PointF(pos.X, pos.Y + glyphRun.GetBaselineOffset());
            foreach (Cluster cluster in glyphRun.GetClusters())
            {
                width = cluster.GetWidth(glyphRun.GetFont().GetFace().GetMetrics(), glyphRun.GetFont().GetSize());
                ClusterRun clusterRun = new ClusterRun(glyphRun.GetFont(), mContext.GetColor(), ColorValue.Empty, Drawing.PointF.Empty,
                    Cluster.GetString(new Cluster[] { cluster }), new Drawing.SizeF(width, glyphRun.GetFont().GetHeight()), 0f, false,
                    keepClusters ? new Cluster[] { cluster } : null);
                clusterRun.Transform(mContext.GetClusterTransform(mGlyphKind, mScaleX, mScaleY, cluster));
                // The pen position is appended after the cluster transform, so the translation is
                // not itself rotated or scaled.
                clusterRun.GetFirst().Translate(pos.X, pos.Y, Drawing.Drawing2D.MatrixOrder.Append);
                runs.Add(clusterRun);
                // Cluster widths of 4 and 6 place the clusters at x = 0, 4 and 10.
                pos = new Drawing.PointF(pos.X + width, pos.Y);
            }
        }

        return runs;
    }

    private List<ClusterRun> GetWholeRuns()
    {
        Drawing.PointF start;
        List<ClusterRun> runs;
        float width;
        // Whole runs keep their cluster arrays when either glyphs or metrics are incomplete,
        // whereas the rotated path checks glyphs only.
        bool keepClusters = !mRun.HasAllGlyphs() || !mRun.HasAllMetrics();
        runs = new List<ClusterRun>();
        start = Drawing.PointF.Empty;
        foreach (GlyphRun glyphRun in mRun.GetClusters())
        {
            start = new Drawing.PointF(start.X, start.Y + glyphRun.GetBaselineOffset());
            width = glyphRun.GetWidth();
            ClusterRun clusterRun = new ClusterRun(glyphRun.GetFont(), mContext.GetColor(), ColorValue.Empty, start, glyphRun.GetText(),
                new Drawing.SizeF(width, glyphRun.GetFont().GetHeight()), 0f, glyphRun.IsRightToLeft(),
                keepClusters ? glyphRun.GetClusters() : null);
            runs.Add(clusterRun);
            start = new Drawing.PointF(start.X + width, start.Y);
        }

        return runs;
    }

    public GroupShape4 BuildResult()
    {
        AffineMatrix transform = GetTransform();
        if (mBrush != null)
            mBrush.ApplyTransform(mContext.GetDevice().GetTransform());

        GroupShape4 wmShape = new GroupShape4(null);
        wmShape.SecondaryPath(mBrush);
        GroupShape4 txtShape = new GroupShape4(null);
        txtShape.Transform(transform);
        wmShape.AddChild(txtShape);

        // Shading is sized by the layout size, while the decoration lines below use GetSize.
        renderShading(mContext, txtShape, mRun.GetLayoutSize());
        txtShape.AddChildren<ClusterRun>(GetClusterRuns());
        renderLines(mContext, txtShape, mRun.GetSize());
        return wmShape;
    }

    private AffineMatrix GetTransform() {
        return mContext.GetTransform(mOffset, mRun.GetLayoutSize(), mGlyphKind, mScaleX, mScaleY);
    }

    private static void renderLines(LayoutContext6 context, GroupShape4 wmShape, Drawing.SizeF size)
    {
        float fontSize = context.Font.GetSize();
        if (context.GetTextFormat().IsUnderline())
        {
            DrawingShape underline = DrawingShape.CreateLine(Drawing.PointF.Empty, new Drawing.PointF(size.Width, 0f));
            // The stroke width is 5% of the font size, so a size of 12 gives 0.6.
            underline.SetFill(new StrokeStyle(context.GetColor(), fontSize * 0.05f));
            wmShape.AddChild(underline);
        }

        if (context.GetTextFormat().IsStrikethrough())
        {
            // The line sits at -0.28 times the font size on Y, so a size of 12 gives y = -3.36,
            // across the full run width.
            DrawingShape strikethrough = DrawingShape.CreateLine(new Drawing.PointF(0f, fontSize * -0.28f), new Drawing.PointF(size.Width, fontSize * -0.28f));
            strikethrough.SetFill(new StrokeStyle(context.GetColor(), fontSize * 0.05f));
            wmShape.AddChild(strikethrough);
        }
    }

    private static void renderShading(LayoutContext6 context, GroupShape4 wmShape, Drawing.SizeF size)
    {
        // A zero shading pattern adds no background shape.
        if (context.GetShading().GetPattern() == 0)
            return;

        DrawingShape path1 = getBackgroundPath(context, Drawing.PointF.Empty, size);
        path1.SetStroke(new ShadingEffect(context.GetShading()));
        wmShape.AddChild(path1);
    }

    private static DrawingShape getBackgroundPath(LayoutContext6 context, Drawing.PointF p1, Drawing.SizeF size)
    {
        // The rectangle's top edge is moved by the font ascent from p1, so the box starts at the
        // ascent line rather than the baseline.
        return DrawingShape.CreateRectangle(new Drawing.RectangleF(new Drawing.PointF(p1.X, p1.Y - context.Font.GetAscent()), size));
    }
}
