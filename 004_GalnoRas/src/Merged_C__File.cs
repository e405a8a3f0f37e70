/*
 * Holds several independent internal helpers. One picks a random exponent and raises a generator
 * to it modulo a modulus. Slide-text helpers split paragraphs into one-character portions, match
 * them against rectangles in slide coordinates, and style, clear, move or restore them. A wrapper
 * forwards page rendering to a document's viewer, and a path visitor cuts a polyline into dash
 * shapes. The rest are array helpers, a code-to-label table and a conversion catalog.
 * CollectParagraphPortions caches one ExtendedParagraph per paragraph, and GetIntersectingPortions
 * relies on that entry. In DashedPathBuilder, the figure visit sets isClosed before the point-path
 * visit reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Annotation.Projects.Slides.Models;
using GalnoRas.Annotation.Options;
using GalnoRas.Viewer;

// Merged Classes

internal sealed class NodeBuilder
{
    /// <summary>
    /// A shared instance; the class holds no fields, so callers can share it.
    /// </summary>
    internal static readonly NodeBuilder Instance = new NodeBuilder();

    /// <summary>
    /// Takes an exact bit length from the source if one is given; otherwise draws between a lower
    /// bound and a modulus- or order-based upper bound.
    /// </summary>
    internal BigNumber BuildNode(ItemSource source, RandomSource2 random)
    {
        int bitLength = source.GetBitLength();
        if (bitLength != 0)
        {
            // Setting bit bitLength-1 forces the result to be at least 2^(bitLength-1); for a bit
            // length of 5 that is 16.
            return new BigNumber(bitLength, random).SetBit(bitLength - 1);
        }
        BigNumber min = BigNumber.Two;
        // A minimum bit length of 8 raises the lower bound from two to 1 shifted left by 7, which
        // is 128.
        int minBits = source.GetMinBitLength();
        if (minBits != 0)
        {
            min = BigNumber.One.ShiftLeft(minBits - 1);
        }
        // The upper bound starts at modulus minus two and is replaced by order minus two whenever
        // the source reports an order.
        BigNumber max = source.GetModulus().Subtract(BigNumber.Two);
        BigNumber order = source.GetOrder();
        if (order != null)
        {
            max = order.Subtract(BigNumber.Two);
        }
        return BigNumberHelper.RandomBetween(min, max, random);
    }

    internal BigNumber ResolveNode(ItemSource source, BigNumber exponent)
    {
        BigNumber generator = source.GetGenerator();
        // Raises the source's generator to the given exponent modulo the source's modulus, so it
        // pairs with an exponent returned by BuildNode.
        return generator.ModPow(exponent, source.GetModulus());
    }
}

internal static class AnnotationPortionEditor
{
    /// <summary>
    /// Underline and strikeout are exclusive branches, while redaction is checked separately; any
    /// other annotation type leaves the portion unchanged.
    /// </summary>
    internal static void ApplyAnnotationStyle(AnnotationType type, ExtendedPortion portion)
    {
        if (type == AnnotationType.TextUnderline)
        {
            portion.Original.PortionFormat.FontUnderline = TextUnderlineType.Single;
        }
        else if (type == AnnotationType.TextStrikeout)
        {
            portion.Original.PortionFormat.StrikethroughType = TextStrikethroughType.Single;
        }

        if (type == AnnotationType.TextRedaction)
        {
            // Redaction paints both the highlight and the text fill black, so the glyphs and their
            // background become one solid block.
            portion.Original.PortionFormat.HighlightColor.Color = Color.Black;
            portion.Original.PortionFormat.FillFormat.SolidFillColor.Color = Color.Black;
        }
    }

    internal static void ClearPrecedingPortions(ExtendedPortion portion)
    {
        IParagraph paragraph = portion.ExtendedParagraph.Paragraph;
        // An index of -1 (not found) or 0 clears nothing; the target portion itself always keeps
        // its text.
        int index = paragraph.Portions.IndexOf(portion.Original);
        if (index > 0)
        {
            for (int i = 0; i < index; i++)
            {
                paragraph.Portions[i].Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Only the last paragraph in the list gives up its portions; earlier ones are untouched.
    /// </summary>
    internal static void MovePortionsToParagraph(List<ExtendedParagraph> paragraphs, ExtendedParagraph target)
    {
        if (paragraphs.Count == 0)
        {
            return;
        }
        ExtendedParagraph last = paragraphs[paragraphs.Count - 1];
        // Iterates over a copy because portions are removed from the same collection inside the
        // loop.
        foreach (IPortion portion in new List<IPortion>(last.Paragraph.Portions))
        {
            last.Paragraph.Portions.Remove(portion);
            target.Paragraph.Portions.Add(portion);
            if (!last.PortionToExtended.ContainsKey(portion))
            {
                continue;
            }
            ExtendedPortion extended = last.PortionToExtended[portion];
            // Rebinding the wrapper and moving its map entry keeps each ExtendedPortion pointing
            // at the paragraph that now owns it; portions without a map entry are moved but not
            // rebound.
            extended.ExtendedParagraph = target;
            last.PortionToExtended.Remove(portion);
            target.PortionToExtended[portion] = extended;
        }
    }

    /// <summary>
    /// Note the argument order: end comes first. Both ends are exclusive, so start at index 2 and
    /// end at index 6 clears indices 3, 4 and 5; adjacent, equal or reversed indices clear nothing.
    /// </summary>
    internal static void ClearPortionsBetween(ExtendedPortion end, ExtendedPortion start)
    {
        IParagraph paragraph = start.ExtendedParagraph.Paragraph;
        int startIndex = paragraph.Portions.IndexOf(start.Original);
        int endIndex = paragraph.Portions.IndexOf(end.Original);
        if (endIndex - startIndex > 1)
        {
            for (int i = startIndex + 1; i < endIndex; i++)
            {
                paragraph.Portions[i].Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Replaces every portion with one copy per character, each keeping the source portion's
    /// formatting; "abc" becomes three portions, and a portion with empty text disappears.
    /// </summary>
    internal static void SplitPortionsIntoCharacters(Paragraph paragraph)
    {
        List<Portion> characters = new List<Portion>();
        foreach (IPortion portion in paragraph.Portions)
        {
            // Splits by UTF-16 char, so each new portion holds exactly one char value.
            char[] chars = portion.Text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                Portion copy = new Portion((Portion)portion);
                copy.Text = chars[i].ToString();
                characters.Add(copy);
            }
        }
        paragraph.Portions.Clear();
        foreach (Portion character in characters)
        {
            paragraph.Portions.Add(character);
        }
    }

    internal static void RestorePortionStates(IParagraph paragraph, DefaultParagraphState state)
    {
        // Matches states to portions by position, so the paragraph needs at least as many portions
        // as there are saved states.
        for (int i = 0; i < state.PortionState.Length; i++)
        {
            DefaultPortionState portionState = state.PortionState[i];
            AnnotationStateMapper.ApplyPortionState(paragraph.Portions[i], portionState);
        }
    }

    internal static void RebuildPortions(IParagraph paragraph, DefaultParagraphState state)
    {
        // Unlike RestorePortionStates, this discards the existing portions and builds one fresh
        // portion per saved state, so the counts always match afterwards.
        paragraph.Portions.Clear();
        for (int i = 0; i < state.PortionState.Length; i++)
        {
            DefaultPortionState portionState = state.PortionState[i];
            IPortion portion = new Portion();
            AnnotationStateMapper.ApplyPortionState(portion, portionState);
            paragraph.Portions.Add(portion);
        }
    }

    /// <summary>
    /// Tests each paragraph of the shape against areas[index], and adds the character portions
    /// lying inside that area to result.
    /// </summary>
    internal static void CollectParagraphPortions(AutoShape shape, List<RectangleF> areas, List<ExtendedPortion> result, int index, Dictionary<IParagraph, ExtendedParagraph> paragraphs)
    {
        foreach (IParagraph paragraph in shape.TextFrame.Paragraphs)
        {
            RectangleF rect = paragraph.GetRect();
            // Paragraph rectangles are relative to the shape, so the shape's offset moves them
            // into the same coordinate space as the selection areas.
            rect.X += shape.X;
            rect.Y += shape.Y;
            if (!RectanglesOverlap(areas[index], rect))
            {
                continue;
            }
            // Splitting and wrapping happen only the first time a paragraph is seen, so repeated
            // calls for other areas reuse one ExtendedParagraph and never split twice.
            if (!paragraphs.ContainsKey(paragraph))
            {
                // The split must come before the ExtendedParagraph is constructed from the
                // paragraph.
                SplitPortionsIntoCharacters(paragraph as Paragraph);
                ExtendedParagraph extended = new ExtendedParagraph(paragraph, new PointF(shape.X, shape.Y), shape);
                paragraphs.Add(paragraph, extended);
            }
            result.AddRange(GetIntersectingPortions(paragraph, areas[index], paragraphs));
        }
    }

    internal static List<ExtendedPortion> GetIntersectingPortions(IParagraph paragraph, RectangleF area, Dictionary<IParagraph, ExtendedParagraph> paragraphs)
    {
        // Requires an entry added by CollectParagraphPortions; the dictionary indexer throws
        // KeyNotFoundException otherwise.
        ExtendedParagraph extended = paragraphs[paragraph];
        List<ExtendedPortion> result = new List<ExtendedPortion>();
        foreach (LineOfExtendedPortions line in extended.Lines)
        {
            for (int i = 0; i < line.EPortions.Count; i++)
            {
                if (IsWithinArea(area, line.EPortions[i].Rectangle))
                {
                    result.Add(line.EPortions[i]);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Finds where the target portion ends: a temporary space portion is inserted right after it,
    /// its coordinates are read, and it is removed again.
    /// </summary>
    internal static PointF GetPortionCoordinates(ExtendedPortion portion)
    {
        IPortion marker = new Portion(" ");
        IParagraph paragraph = portion.ExtendedParagraph.Paragraph;
        int index = 0;
        foreach (IPortion current in paragraph.Portions)
        {
            if (current == portion.Original)
            {
                break;
            }
            index++;
        }
        paragraph.Portions.Insert(index + 1, marker);
        PointF coordinates = marker.GetCoordinates();
        // Removing the marker restores the paragraph to its previous portion list.
        paragraph.Portions.Remove(marker);
        return coordinates;
    }

    /// <summary>
    /// Both axes are widened by one unit. The overlap on each axis must cover at least half the
    /// area's extent; for area Y 0 with height 10 and rect Y 4 with height 20, the overlap is
    /// min(11, 25) minus max(-1, 3), which is 8. Since 8 is at least 5, the vertical test passes.
    /// </summary>
    private static bool RectanglesOverlap(RectangleF area, RectangleF rect)
    {
        bool vertical = Math.Min(area.Y + Math.Abs(area.Height) + 1f, rect.Y + rect.Height + 1f) - Math.Max(area.Y - 1f, rect.Y - 1f) >= Math.Abs(area.Height) * 0.5;
        bool horizontal = Math.Min(area.X + area.Width + 1f, rect.X + rect.Width + 1f) - Math.Max(area.X - 1f, rect.X - 1f) >= Math.Abs(area.Width) * 0.5;
        return vertical & horizontal;
    }

    private static bool IsWithinArea(RectangleF area, RectangleF rect)
    {
        // The rect's bottom must not pass the area's bottom, and its top must lie within the
        // larger of the two heights from the area's top.
        bool vertical = area.Y + Math.Abs(area.Height) >= rect.Y + rect.Height && Math.Abs(area.Y - rect.Y) <= Math.Max(Math.Abs(area.Height), rect.Height);
        // Allows two units of slack per side; an area at X 10 with width 50 accepts rects starting
        // at 8 or more and ending at 62 or less.
        bool horizontal = rect.X >= area.X - 2f && rect.X + rect.Width <= area.X + area.Width + 2f;
        return vertical & horizontal;
    }
}

/// <summary>
/// Maps the codes 0 and 1 to display labels.
/// </summary>
internal sealed class FocusModeNames : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>() {
        { 0, "Center" }, 
        { 1, "AF Point" }
    };
}

internal sealed class ViewerHtmlRenderer
{
    private readonly ViewerDocument document;
    /// <summary>
    /// Each method asks the document for its viewer at call time rather than holding a viewer
    /// itself.
    /// </summary>
    internal ViewerHtmlRenderer(ViewerDocument document) => this.document = document;

    public ViewerDocument GetProvider()
    {
        return document;
    }

    public void RenderPageView(GalnoRas.Viewer.Options.HtmlViewOptions options, int pageNumber)
    {
        document.GetViewer().View(options, new int[] { pageNumber });
    }
    
    public void RenderPageFromString(string filePathFormat, int pageNumber)
    {
        var options = GalnoRas.Viewer.Options.HtmlViewOptions.ForEmbeddedResources(filePathFormat);
        document.GetViewer().View(options, new int[] { pageNumber });
    }
    
    public void RenderPageFromStream(Stream stream, int pageNumber)
    {
        StreamGuard.ValidateWritableStream(stream);
        // The page-stream callback ignores its page argument and returns the caller's stream, so
        // output goes into that one stream.
        var options = GalnoRas.Viewer.Options.HtmlViewOptions.ForEmbeddedResources(new GalnoRas.Viewer.Interfaces.CreatePageStream(page => stream));
        document.GetViewer().View(options, new int[] { pageNumber });
    }

    public void RenderPages(GalnoRas.Viewer.Options.HtmlViewOptions options, int[] pageNumbers)
    {
        document.GetViewer().View(options, pageNumbers);
    }

    public void RenderPagesFromString(string filePathFormat, int[] pageNumbers)
    {
        var options = GalnoRas.Viewer.Options.HtmlViewOptions.ForEmbeddedResources(filePathFormat);
        document.GetViewer().View(options, pageNumbers);
    }

    public GalnoRas.Viewer.Results.ViewInfo GetHtmlViewInfo()
    {
        // These two view-info calls differ only in the flag passed to ViewInfoOptions.ForHtmlView.
        return document.GetViewer().GetViewInfo(GalnoRas.Viewer.Options.ViewInfoOptions.ForHtmlView(true));
    }

    public GalnoRas.Viewer.Results.ViewInfo GetPlainViewInfo()
    {
        return document.GetViewer().GetViewInfo(GalnoRas.Viewer.Options.ViewInfoOptions.ForHtmlView(false));
    }

    public GalnoRas.Viewer.Results.ViewInfo GetViewInfoFor(GalnoRas.Viewer.Options.HtmlViewOptions options)
    {
        return document.GetViewer().GetViewInfo(GalnoRas.Viewer.Options.ViewInfoOptions.FromHtmlViewOptions(options));
    }
}

internal sealed class DashedPathBuilder : IAnnotationSink
{
    /// <summary>
    /// The path's vertices, with the first vertex repeated at the end when the figure is closed.
    /// </summary>
    private System.Drawing.PointF[] points;
    /// <summary>
    /// Cumulative length up to each vertex: distances[0] is 0 and the last entry equals
    /// totalLength.
    /// </summary>
    private double[] distances;
    private double totalLength;
    private System.Drawing.Drawing2D.DashStyle dashStyle;
    private System.Drawing.Drawing2D.DashCap dashCap;
    /// <summary>
    /// Dash and gap lengths in units of pen width; even indices are dashes, odd indices are gaps.
    /// </summary>
    private float[] pattern;
    private IList<AnnotationShape> output;
    private bool isClosed;
    private Pen2 pen;

    /// <summary>
    /// Each call uses a fresh instance, and visiting the shape's geometry appends the resulting
    /// dash shapes to output.
    /// </summary>
    public static void Apply(IList<AnnotationShape> output, AnnotationShape shape, System.Drawing.Drawing2D.DashStyle dashStyle, System.Drawing.Drawing2D.DashCap dashCap, float[] pattern)
    {
        var instance = new DashedPathBuilder();
        instance.Initialize(output, shape, dashStyle, dashCap, pattern);
    }

    private void Initialize(IList<AnnotationShape> output, AnnotationShape shape, System.Drawing.Drawing2D.DashStyle dashStyle, System.Drawing.Drawing2D.DashCap dashCap, float[] pattern)
    {
        this.dashStyle = dashStyle;
        this.dashCap = dashCap;
        this.pattern = pattern;
        // Falls back to a transparent pen when the shape has no style.
        pen = shape.GetStyle() != null ? shape.GetStyle() : new Pen2(ArgbColor3.Transparent);
        this.output = output;
        shape.GetGeometry().Accept(this);
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
        isClosed = figure.IsClosed();
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
    }

    void IAnnotationSink.Visit(PointPath path)
    {
        PrepareLengths(path.GetPoints());
        AnnotationShape dash;
        double end;
        int patternIndex;
        double start = 0d;
        end = 0d;
        patternIndex = 0;
        float patternLength = 0f;
        foreach (float entry in pattern)
        {
            patternLength += entry;
        }
        // Stops once the path is consumed, or at once if the pen width or the pattern sum is zero.
        // With pen width 2 and pattern {3, 1}, this gives dashes over 0 to 6 and 8 to 14, gaps
        // between them, and the last piece clipped to totalLength.
        while (end < totalLength && pen.Width() * patternLength > 0f)
        {
            PathFigure figure;
            float length = pen.Width() * pattern[patternIndex];
            end = start + length;
            if (end > totalLength)
            {
                end = totalLength;
            }
            if (patternIndex % 2 == 0)
            {
                figure = new PathFigure();
                // A round-capped dot becomes a circle whose diameter is the pen width, centred one
                // pen width past the dash start.
                if (dashCap == System.Drawing.Drawing2D.DashCap.Round && dashStyle == System.Drawing.Drawing2D.DashStyle.Dot)
                {
                    figure = CreateDotFigure(new SizeF(pen.Width(), pen.Width()), GetPointAt(Math.Min(start + pen.Width(), totalLength)));
                }
                else
                {
                    // Caps other than flat (outside the round-dot case) end dash generation;
                    // dashes already emitted stay in output.
                    if (dashCap != System.Drawing.Drawing2D.DashCap.Flat)
                    {
                        break;
                    }
                    PointFList segment = GetSubPath(start, end);
                    figure.Segments().Add(new PointPath(segment, false));
                }
                dash = new AnnotationShape();
                dash.SetStyle(pen);
                dash.SetFill(pen.Brush());
                dash.GetGeometry().GetFigures().Add(figure);
                dash = CurveSimplifier.CopyPath(dash, false);
                if (dashCap == System.Drawing.Drawing2D.DashCap.Flat)
                {
                    // A flat-capped dash is a bare sub-path, so it is converted to an outline
                    // shape before output.
                    dash = StrokeOutlineBuilder.ApplyOutline(dash);
                }
                output.Add(dash);
            }
            start = end;
            if (patternIndex == pattern.Length - 1)
            {
                patternIndex = 0;
            }
            else
            {
                patternIndex++;
            }
        }
        // Clears the per-path state, because totalLength is accumulated with += and would
        // otherwise carry over into the next path.
        Reset();
    }

    void IAnnotationSink.Visit(BezierSegment segment)
    {
    }

    private static PathFigure CreateDotFigure(SizeF size, PointF center)
    {
        // Builds a full 360-degree ellipse whose top-left corner is offset by half the size, which
        // centres it on the given point.
        EllipseArcBuilder builder = new EllipseArcBuilder();
        builder.SetStartAngle(0d);
        builder.SetSweepAngle(360d);
        builder.SetSize(size);
        builder.SetLocation(new PointF(center.X - size.Width / 2f, center.Y - size.Height / 2f));
        CurveSegment curve = builder.ToBezierPath();
        PathFigure figure = new PathFigure();
        figure.SetClosed(true);
        for (int i = 0; i < curve.GetSegmentCount(); i++)
        {
            figure.Segments().Add(new BezierSegment(curve, i));
        }
        return figure;
    }

    private void PrepareLengths(PointFList source)
    {
        // A closed path gets one extra slot so the closing segment back to the first point is
        // measured.
        points = isClosed ? new PointF[source.GetCount() + 1] : new PointF[source.GetCount()];
        source.CopyTo(points, 0);
        if (isClosed)
        {
            points[points.Length - 1] = points[0];
        }
        distances = new double[points.Length];
        distances[0] = 0d;
        // Adds each segment length to a running total; if the segments measure 5 and 6, distances
        // becomes {0, 5, 11}. For a closed path, the step with i equal to the count measures from
        // the last source point back to source[0].
        for (int i = 1; i <= source.GetCount(); i++)
        {
            if (!isClosed && i == source.GetCount())
            {
                break;
            }
            int current = i == source.GetCount() ? 0 : i;
            int previous = i - 1;
            totalLength += GeometryHelpers.GetDistance(source[previous], source[current]);
            distances[i] = totalLength;
        }
    }

    /// <summary>
    /// Runs two passes. The first locates the start; the second locates the end and adds the
    /// vertices lying strictly between start and end. The result is start point, interior vertices,
    /// then end point.
    /// </summary>
    private PointFList GetSubPath(double start, double end)
    {
        int index;
        PointF next;
        PointFList result = new PointFList();
        double distance = 0d;
        next = points[0];
        PointF previous = next;
        bool atEnd = false;
        int pass = 0;
        while (pass < 2)
        {
            double target = atEnd ? end : start;
            for (index = 0; index < points.Length; index++)
            {
                // Since distances[0] is 0 and the last entry is totalLength, any target from 0 to
                // totalLength stops at some index, and index-1 is read only when index is above 0.
                if (target > distances[index])
                {
                    if (atEnd && start < distances[index])
                    {
                        result.Add(points[index]);
                    }
                }
                else
                {
                    // An exact hit on a vertex uses that vertex with no interpolation.
                    if (target == distances[index])
                    {
                        next = points[index];
                        previous = next;
                        distance = distances[index];
                        break;
                    }
                    next = points[index];
                    previous = points[index - 1];
                    distance = distances[index];
                    break;
                }
            }
            // Steps back from the first vertex at or past the target by the remaining distance,
            // which lands on the segment containing the target.
            PointF point = OffsetAlong(previous, next, distance - target);
            result.Add(point);
            pass++;
            atEnd = true;
        }
        return result;
    }

    private void Reset()
    {
        points = null;
        distances = null;
        totalLength = 0d;
    }

    /// <summary>
    /// Uses the same lookup as one pass of GetSubPath, for a single distance.
    /// </summary>
    private PointF GetPointAt(double target)
    {
        double distance = 0d;
        PointF next = points[0];
        PointF previous = next;
        for (int i = 0; i < points.Length; i++)
        {
            if (!(target > distances[i]))
            {
                if (target == distances[i])
                {
                    next = points[i];
                    previous = points[i];
                    distance = distances[i];
                    break;
                }
                next = points[i];
                previous = points[i - 1];
                distance = distances[i];
                break;
            }
        }
        return OffsetAlong(previous, next, distance - target);
    }

    /// <summary>
    /// Returns end for a degenerate segment. Otherwise Line2.OffsetPoint moves from end by the
    /// offset, with its sign taken from the segment's vertical direction, or its horizontal
    /// direction when the segment is flat.
    /// </summary>
    private static PointF OffsetAlong(PointF start, PointF end, double offset)
    {
        if (GeometryHelpers.AreApproximatelyEqual(end, start))
        {
            return end;
        }
        Line2 line = new Line2(start, end);
        PointF[] result = new PointF[1];
        int direction = Math.Sign(end.Y - start.Y);
        if (direction == 0)
        {
            direction = Math.Sign(end.X - start.X);
        }
        line.OffsetPoint(end, -direction * (float)offset, result);
        return result[0];
    }
}

internal static class ArrayHelpers2
{
    /// <summary>
    /// Returns the first index where the whole pattern matches, or -1. A match that would run past
    /// the end fails; for example, {1,2,3,2,3,4} with pattern {2,3,4} fails at 1 and returns 3.
    /// </summary>
    public static int FindSequence(byte[] source, byte[] pattern)
    {
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] == pattern[0])
            {
                bool found = false;
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (i + j >= source.Length || source[i + j] != pattern[j])
                    {
                        found = false;
                        break;
                    }
                    found = true;
                }
                if (found)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// CreateRange(5, 3) yields {5, 6, 7}; a count of 0 yields an empty array.
    /// </summary>
    public static int[] CreateRange(int start, int count)
    {
        int[] result = new int[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = start + i;
        }
        return result;
    }

    /// <summary>
    /// Maps each value to its 1-based position, so {7, 9} gives 7 to 1 and 9 to 2. A repeated value
    /// makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public static Dictionary<int, int> BuildIndexMap(int[] values)
    {
        var dictionary = new Dictionary<int, int>();
        for (int i = 0; i < values.Length; i++)
        {
            dictionary.Add(values[i], i + 1);
        }
        return dictionary;
    }
}

internal sealed class FileConversionCatalog2 : ConversionPipeline3
{
    /// <summary>
    /// Pairs the four email and database source types with the e-book targets built by
    /// CreateExcludingEnumerable from EBookFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new GalnoRas.Conversion.FileTypes.FileType[]
        {
            GalnoRas.Conversion.FileTypes.EmailFileType.Pst,
            GalnoRas.Conversion.FileTypes.EmailFileType.Ost,
            GalnoRas.Conversion.FileTypes.DatabaseFileType.Nsf,
            GalnoRas.Conversion.FileTypes.EmailFileType.Olm
        },
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EBookFileType>(GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));

    /// <summary>
    /// Each of these three overrides yields an empty sequence, so this catalog contributes only its
    /// Conversions list.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
