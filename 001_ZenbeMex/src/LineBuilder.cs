/*
 * Groups consecutive text runs into decoration segments for underline and strike drawing. Reset
 * starts a segment with a run's font and colours, and Add extends the current segment's horizontal
 * extent and metrics. NeedsBreak and StyleChanged tell the caller when a run cannot share the
 * segment, and Commit closes the segment into an UnderlineRenderer. The overload that takes a
 * GraphicsRecorder closes the last segment and then draws every stored segment in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class LineBuilder
{
    /// <summary>
    /// Largest Y position among runs passed to Add, returned by MaxRight.
    /// </summary>
    private float maxY;

    private readonly UnderlineMetrics metrics;

    /// <summary>
    /// Closed segments, kept in the order Commit created them.
    /// </summary>
    private readonly List<UnderlineRenderer> renderers = new List<UnderlineRenderer>();

    /// <summary>
    /// Most recent run passed to Add; NeedsBreak and Formatting read it, so Add must have run at
    /// least once before either is called.
    /// </summary>
    private BookmarkInfo lastRun;

    private ZenbeMex.Font font;

    private ColorValue color;

    private ColorValue underlineColor;

    private ColorValue strikeColor;

    private float left;

    private float right;
    /// <summary>
    /// Builds the metrics from the first run, then Reset starts the first segment with that same
    /// run.
    /// </summary>
    internal LineBuilder(BookmarkInfo d, ColorValue e)
    {
        metrics = new UnderlineMetrics(d);
        Reset(d, e);
    }

    internal void Add(BookmarkInfo d)
    {
        maxY = Math.Max(maxY, d.GetPosition().Y);
        metrics.Accumulate(d);
        lastRun = d;
        UpdateExtent(d, expand: true);
    }

    /// <summary>
    /// Captures the font and colours that later runs are compared against; it does not touch
    /// metrics, maxY or the stored renderers.
    /// </summary>
    internal void Reset(BookmarkInfo d, ColorValue e)
    {
        font = d.GetFont();
        color = e;
        underlineColor = UnitConverter2.GetUnderlineColor(d);
        strikeColor = UnitConverter2.GetHighlightColor(d);
        // Starting at float.MaxValue and float.MinValue lets the following UpdateExtent set both
        // edges from the run itself.
        left = float.MaxValue;
        right = float.MinValue;
        UpdateExtent(d, expand: true);
    }

    /// <summary>
    /// The flag decides whether the closing run widens the extent; the renderer receives the
    /// current font, colours and edges.
    /// </summary>
    internal void Commit(BookmarkInfo d, bool e)
    {
        UpdateExtent(d, e);
        UnderlineRenderer item = new UnderlineRenderer(this, font, color, underlineColor, strikeColor, left, right);
        renderers.Add(item);
    }

    internal void Commit(BookmarkInfo d, bool e, GraphicsRecorder x)
    {
        Commit(d, e);
        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].Draw(x);
        }
    }

    /// <summary>
    /// A negative Position, or a zero Position without the Subscript flag, yields Normal. Otherwise
    /// either flag yields Superscript, and a positive Position without flags yields Subscript.
    /// </summary>
    private static BaselineShift GetShift(BookmarkInfo d)
    {
        if (d.GetFont().Position < 0.0 || (d.GetFont().Position == 0.0 && !d.GetFont().Subscript))
        {
            return BaselineShift.Normal;
        }
        if (d.GetFont().Subscript || d.GetFont().Superscript)
        {
            return BaselineShift.Superscript;
        }
        return BaselineShift.Subscript;
    }

    /// <summary>
    /// A new segment is needed when the hidden state differs, when visible runs differ in
    /// underline, when the shift kind changes, for any Superscript run, or when two Subscript runs
    /// have positions that MathUtil.AreClose does not treat as close.
    /// </summary>
    internal bool NeedsBreak(BookmarkInfo d)
    {
        BaselineShift current = GetShift(d);
        BaselineShift previous = GetShift(this.lastRun);
        if (d.GetFont().Hidden != font.Hidden)
        {
            return true;
        }
        if (!d.GetFont().Hidden && !font.Hidden && d.GetFont().Underline != font.Underline)
        {
            return true;
        }
        // Superscript runs never share a segment, not even with one another.
        if (current != previous || current == BaselineShift.Superscript)
        {
            return true;
        }
        if (current == BaselineShift.Subscript && !MathUtil.AreClose(d.GetFont().Position, lastRun.GetFont().Position))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the colour differs under the != operator or when any of the emboss, engrave or
    /// shadow flags differs from the segment font.
    /// </summary>
    internal bool StyleChanged(BookmarkInfo d, ColorValue e)
    {
        if (e != color || d.GetFont().Emboss != font.Emboss || d.GetFont().Engrave != font.Engrave || d.GetFont().Shadow != font.Shadow)
        {
            return true;
        }
        return false;
    }

    internal float MaxRight()
    {
        return maxY;
    }

    internal UnderlineMetrics Layout()
    {
        return metrics;
    }

    /// <summary>
    /// Layout of the parent of the last added run.
    /// </summary>
    internal ShapeLayout2 Formatting()
    {
        return lastRun.GetParent().GetLayout();
    }

    /// <summary>
    /// A run spans from its X to X plus its width, and in expand mode the segment grows to cover
    /// it. Example: edges 10..50 and a run at X 40 with width 30 give edges 10..70.
    /// </summary>
    private void UpdateExtent(BookmarkInfo d, bool expand)
    {
        PointF pointF = d.GetPosition();
        float x = pointF.X;
        pointF = d.GetPosition();
        float num = pointF.X + d.GetWidth();
        if (expand)
        {
            left = Math.Min(left, x);
            right = Math.Max(right, num);
        }
        else if (num > right)
        {
            right = x;
        }
    }
}
