/*
 * Groups laid-out word items into text lines and merges lines that overlap vertically; the file
 * also holds a small dynamic-loader binding, several plain state holders, a comment exporter and a
 * field resolver. LineGrouper2 lays out the blocks, scores connectors between item pairs, and
 * computes a mean and sample deviation over one connector mode. It then walks the connectors and
 * maps every item to a shared TextLineAccumulator, which is joined or merged only when the
 * geometric and statistical checks pass. RemoveOverlaps is a later pass: it sorts lines by top
 * edge and folds each vertically overlapping line into the one above it. CommentExporter turns
 * each visible comment span into a ShapeGroup carrying a ParagraphInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// Binds dlopen, dlclose and dlsym from the native "dl" library; DlSym takes the symbol as a raw
/// pointer, so callers must pass a pointer to a native null-terminated string, not a managed
/// string.
/// </summary>
internal sealed class NativeDl
{
    [DllImport("dl", EntryPoint = "dlopen")]   internal static extern nint DlOpen(string path, LoadFlags mode);
    [DllImport("dl", EntryPoint = "dlclose")]  internal static extern int DlClose(nint handle);
    [DllImport("dl", EntryPoint = "dlsym")]    internal static extern nint DlSym(nint handle, nint symbol);
}

/// <summary>
/// Clone is a memberwise copy; all four fields are ints or immutable strings, so a clone can be
/// changed without touching the source.
/// </summary>
internal sealed class CloneableState
{
    private int height;
    private string title;
    private int scale;
    private string text;

    internal CloneableState()
    {
        height = 0;
        title = string.Empty;
        scale = 1;
        text = string.Empty;
    }

    /// <summary>
    /// Applies the same defaults as the parameterless constructor, then overwrites text with the
    /// given value.
    /// </summary>
    internal CloneableState(string value)
    {
        height = 0;
        title = string.Empty;
        scale = 1;
        text = string.Empty;
        text = value;
    }

    internal CloneableState Clone()
    {
        return (CloneableState)MemberwiseClone();
    }

    /// <summary>
    /// A null stored through SetText is replaced in the field itself on first read, so callers
    /// always receive a non-null string; GetTitle does the same.
    /// </summary>
    internal string GetText()
    {
        if (text == null)
            text = string.Empty;
        return text;
    }

    internal void SetText(string value)
    {
        text = value;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void SetHeight(int value)
    {
        height = value;
    }

    internal string GetTitle()
    {
        if (title == null)
            title = string.Empty;
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal int GetScale()
    {
        return scale;
    }

    internal void SetScale(int value)
    {
        scale = value;
    }
}

internal sealed class LineGrouper2
    : ICollector
{
    /// <summary>
    /// meanScore and scoreDeviation are overwritten by every GroupCore call and read by CanJoinLine
    /// and CanMergeLines, so those checks always use the statistics of the latest grouping on this
    /// instance.
    /// </summary>
    private readonly ConnectorRouter3 connectorRouter;
    private float meanScore;
    private double scoreDeviation;

    public LineGrouper2()
    {
        connectorRouter = new ConnectorRouter3();
    }

    public List<TextLineAccumulator> Collect(IEnumerable<Item2> blocksets)
    {
        // An empty segment array is converted to the filter, so this path runs grouping with no
        // separating segments.
        var filter = (Filter<Segment3>)Array.Empty<Segment3>();
        return GroupCore(blocksets, in filter);
    }

    public List<TextLineAccumulator> GroupCore(IEnumerable<Item2> blocks, in Filter<Segment3> metadataManagers)
    {
        var layout = new TextFlowLayout();
        var intersections = new Dictionary<wjs, TextLineAccumulator>();

        var items = layout.Layout(blocks, metadataManagers.cubc()).ToList();

        // The statistics must be computed before the loop below, because CanJoinLine and
        // CanMergeLines compare vertical gaps against meanScore and scoreDeviation.
        var words = connectorRouter.BuildConnectors(items, in metadataManagers);
        ComputeScoreStatistics((IEnumerable<PairScorer>)words);

        foreach (var word in words)
        {
            // When neither endpoint is mapped yet, each endpoint gets its own line; they are not
            // joined here, and can only be combined later by a connector whose endpoints are both
            // already mapped.
            if (!intersections.ContainsKey(word.GetFirst()) && !intersections.ContainsKey(word.GetSecond()))
            {
                intersections.Add(word.GetFirst(), new TextLineAccumulator(word.GetFirst()));
                intersections.Add(word.GetSecond(), new TextLineAccumulator(word.GetSecond()));
                continue;
            }

            if (!intersections.ContainsKey(word.GetFirst()))
            {
                var line = intersections[word.GetSecond()];
                if (CanJoinLine(word.GetFirst(), line, word))
                {
                    line.AddItem(word.GetFirst());
                    intersections.Add(word.GetFirst(), line);
                }
                else
                {
                    intersections.Add(word.GetFirst(), new TextLineAccumulator(word.GetFirst()));
                }

                continue;
            }

            if (!intersections.ContainsKey(word.GetSecond()))
            {
                var line = intersections[word.GetFirst()];
                if (CanJoinLine(word.GetSecond(), line, word))
                {
                    line.AddItem(word.GetSecond());
                    intersections.Add(word.GetSecond(), line);
                }
                else
                {
                    intersections.Add(word.GetSecond(), new TextLineAccumulator(word.GetSecond()));
                }

                continue;
            }

            // Both endpoints are mapped: distinct lines are merged, and every item of the absorbed
            // line is remapped so that no dictionary key still points at the discarded
            // accumulator.
            var firstLine = intersections[word.GetFirst()];
            var secondLine = intersections[word.GetSecond()];
            if (!ReferenceEquals(firstLine, secondLine) && CanMergeLines(firstLine, secondLine, word))
            {
                firstLine.MergeFrom(secondLine);
                foreach (var key in secondLine.GetItems())
                    intersections[key] = firstLine;
            }
        }

        // Many keys share one accumulator, so the HashSet reduces the values to one entry per
        // line; items that received no connector are then added as single-item lines.
        var res = new List<TextLineAccumulator>(new HashSet<TextLineAccumulator>(intersections.Values));
        foreach (var wordmap in connectorRouter.GetUnlinkedItems())
            res.Add(new TextLineAccumulator(wordmap));
        return res;
    }

    public void RemoveOverlaps(Container<TextLineAccumulator> lines, in Filter<Segment3> metadataManagers)
    {
        // Sorting by Top ascending lets a single forward sweep compare each line only with the
        // current line that started above it.
        lines.ehvq((left, right) => left.LineBounds().Top.CompareTo(right.LineBounds().Top));

        var merged = new List<TextLineAccumulator>();
        TextLineAccumulator current = null;
        for (int i = 0; i < lines.ehvk().Count; i++)
        {
            var line = lines.ehvk()[i];
            if (current == null)
                current = line;
            else if (line.LineBounds().Top < current.LineBounds().Bottom && !CentersCrossSegment(line, current, metadataManagers.cubc()))
            {
                current.MergeFrom(line);
                merged.Add(line);
            }
            else
            {
                current = line;
            }
        }

        // Removal is deferred until after the sweep because the loop indexes into the same list
        // through ehvk.
        for (int i = 0; i < merged.Count; i++)
            lines.ehvm(merged[i]);
    }

    private static bool CentersCrossSegment(TextLineAccumulator first, TextLineAccumulator second, ItemList<Segment3> segments)
    {
        var firstRect = first.LineBounds();
        var secondRect = second.LineBounds();

        // Centre of the bounds, e.g. X 0 and Width 100 give 50.
        var firstPoint = new PointF(firstRect.X + (firstRect.Width / 2), firstRect.Y + (firstRect.Height / 2));
        var secondPoint = new PointF(secondRect.X + (secondRect.Width / 2), secondRect.Y + (secondRect.Height / 2));
        return GeometryHelpers.CrossesAnySegment(firstPoint, secondPoint, segments);
    }

    private static bool IsAlignedToLineGrid(wjs word, TextLineAccumulator line)
    {
        var lineHeight = line.MinimumGap();
        // Distance between tops measured in line gaps, e.g. a distance of 24 with a gap of 12
        // gives 2.0; the fractional part is then checked through xa.ztq with 0.2.
        float expectedIteration = Math.Abs(word.etpf().Top - line.LineBounds().Top) / lineHeight;
        var difference = expectedIteration - (float)Math.Round(expectedIteration);

        if (xa.ztq(difference, 0, 0.2f))
        {
            // A whole number of gaps is not enough: the top or bottom distance must also be within
            // 1.1 gaps, so with a gap of 12 only distances up to 13.2 pass.
            if (Math.Abs(word.etpf().Top - line.LineBounds().Top) <= lineHeight * 1.1f)
                return true;
            if (Math.Abs(word.etpf().Bottom - line.LineBounds().Bottom) <= lineHeight * 1.1f)
                return true;
        }

        return false;
    }


    private static float GetVerticalGap(RectangleF top, RectangleF bottom)
    {
        // Positive when the rectangles are separated and negative when they overlap: 0–10 against
        // 15–25 gives max(-25, 5) = 5, while 0–10 against 5–15 gives -5.
        return Math.Max(top.Top - bottom.Bottom, bottom.Top - top.Bottom);
    }

    private static bool HaveCompatibleSpacing(TextLineAccumulator first, TextLineAccumulator second)
    {
        // Lines with no measured gap have no spacing to disagree with, so they are accepted.
        if (!first.GapsMeasured() && !second.GapsMeasured())
            return true;

        if (first.GapsMeasured() != second.GapsMeasured())
        {
            float iteration;
            if (first.GapsMeasured())
                iteration = GetIteration(second.LineBounds().Top, first.LineBounds().Top, first.MinimumGap());
            else
                iteration = GetIteration(first.LineBounds().Top, second.LineBounds().Top, second.MinimumGap());

            // Checking iteration difference from integer
            if (xa.ztq(Math.Abs(iteration - (int)Math.Round(iteration)), 0, 0.2f) &&
                Math.Round(iteration) >= 0 &&
                Math.Round(iteration) <= second.GetLineCount() + 1)
                return true;

            return false;
        }

        // With both gaps measured, they must be near a whole ratio (gaps 12 and 24 give 2), and
        // the top offset must be near a whole number of first's gaps.
        var ratio = Math.Max(first.MinimumGap(), second.MinimumGap()) / Math.Min(first.MinimumGap(), second.MinimumGap());
        var expectedIteration = Math.Abs((first.LineBounds().Top - second.LineBounds().Top) / first.MinimumGap());

        // Orders the lines by gap so the baseline difference runs from the lowest word of the
        // tighter-spaced line to the highest word of the other; that difference must be about one
        // gap of each line.
        var lines = new[] { first, second }.OrderBy(line => line.MinimumGap()).ToArray();

        float firstBottom = GeometryHelper2.ehzp(lines[0].GetItems().OrderBy(word => word.etpf().Bottom).Last().etpf()).Y;
        float secondTop = GeometryHelper2.ehzp(lines[1].GetItems().OrderBy(word => word.etpf().Top).First().etpf()).Y;
        var baselineDifferenceAbsolute = secondTop - firstBottom;

        return xa.ztq(ratio, Math.Round(ratio), 0.1) &&
               xa.ztq(expectedIteration, Math.Round(expectedIteration), 0.2) &&
               xa.ztq(baselineDifferenceAbsolute / first.MinimumGap(), 1, 0.1) &&
               xa.ztq(baselineDifferenceAbsolute / second.MinimumGap(), 1, 0.1);
    }

    private static float GetIteration(float first, float second, float heightOfLine)
    {
        return (first - second) / heightOfLine + 1;
    }

    private static float GetLineHeight(TextLineAccumulator a)
    {
        // A line without a positive measured gap falls back to its bounds height, so the 5× gap
        // limits always have a size to scale from.
        return a.MinimumGap() > 0 ? a.MinimumGap() : a.LineBounds().Height;
    }

    /// <summary>
    /// Only connectors in mode com.efvi.atxa are counted, and the deviation divides by n-1; e.g.
    /// scores 2, 4 and 6 give a mean of 4, squared deviations summing to 8, and a deviation of
    /// sqrt(8/2) = 2.
    /// </summary>
    private void ComputeScoreStatistics(IEnumerable<PairScorer> words)
    {
        var countNotSameResults = 0;
        var averageResults = 0f;
        foreach (var w in words)
        {
            if (w.GetMode() == com.efvi.atxa)
            {
                countNotSameResults++;
                averageResults += w.GetScore();
            }
        }

        this.meanScore = averageResults / countNotSameResults;
        //Calculate the standard deviation
        {
            var wordRatios = 0f;
            foreach (var w in words)
            {
                if (w.GetMode() == com.efvi.atxa)
                {
                    wordRatios += (float)Math.Pow(w.GetScore() - this.meanScore, 2);
                }
            }
            this.scoreDeviation = Math.Sqrt(wordRatios / (countNotSameResults - 1));
        }
    }

    private bool CanJoinLine(wjs wordWithoutILine, TextLineAccumulator line, PairScorer pair)
    {
        // In atxa mode the item's vertical gap to the line must be plausible: it must pass the
        // height check through xa.ztq, lie on the line grid, have a floored distance from
        // meanScore within three deviations, and be under five times the smaller of line and item
        // height.
        if (pair.GetMode() == com.efvi.atxa)
        {
            var currentWordTop = GetVerticalGap(wordWithoutILine.etpf(), line.LineBounds());
            var heightOfLine = GetLineHeight(line);
            var size = wordWithoutILine.etpf();
            var minHeight = Math.Min(heightOfLine, size.Height);
            if (xa.ztq(wordWithoutILine.etpe(), line.AverageHeight(), 1) &&
                IsAlignedToLineGrid(wordWithoutILine, line) &&
                Math.Floor(Math.Abs(this.meanScore - currentWordTop)) <= 3 * this.scoreDeviation &&
                currentWordTop < minHeight * 5)
            {
                return true;
            }
        }
        else
        {
            // Other modes skip the gap statistics and rely on the height check plus a normalized
            // pair score of at most 0.75.
            if (xa.ztq(wordWithoutILine.etpe(), line.AverageHeight(), 1) &&
                pair.GetNormalizedScore() <= 0.75f)
            {
                return true;
            }
        }

        return false;
    }

    private bool CanMergeLines(TextLineAccumulator firstLine, TextLineAccumulator secondLine, PairScorer pair)
    {
        // Lines that differ in ContainsSpecial are never merged, whatever their geometry.
        if (firstLine.ContainsSpecial() != secondLine.ContainsSpecial())
            return false;

        // Bounds that intersect over more than 0.5 square units merge at once, before any
        // mode-specific test.
        if (GeometryHelpers.GetArea(RectangleF.Intersect(firstLine.LineBounds(), secondLine.LineBounds())) > 0.5f)
            return true;

        if (pair.GetMode() == com.efvi.atxa)
        {
            var currentWordTop = GetVerticalGap(firstLine.LineBounds(), secondLine.LineBounds());
            var heightOfLine = GetLineHeight(firstLine);
            var secondHeight = GetLineHeight(secondLine);
            var min = Math.Min(heightOfLine, secondHeight);
            if (HaveCompatibleSpacing(firstLine, secondLine) &&
                xa.ztq(firstLine.AverageHeight(), secondLine.AverageHeight(), 1) &&
                Math.Floor(Math.Abs(this.meanScore - currentWordTop)) <= 3 * this.scoreDeviation &&
                currentWordTop < min * 5)
            {
                return true;
            }
        }
        else
        {
            // Outside atxa mode either the average heights (checked with 2) or the top Y values
            // (checked with 0.2) must pass xa.ztq, together with a normalized score of at most
            // 0.75.
            var checkLineIntervals = xa.ztq(firstLine.AverageHeight(), secondLine.AverageHeight(), 2);
            var checkAlignment = xa.ztq(firstLine.LineBounds().Y, secondLine.LineBounds().Y, 0.2f);

            if ((checkLineIntervals || checkAlignment) && pair.GetNormalizedScore() <= 0.75)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The interface members forward to GroupCore and RemoveOverlaps, so the interface path and the
    /// public path share the same logic.
    /// </summary>
    List<TextLineAccumulator> ICollector.CollectWithOptions(IEnumerable<Item2> blocksets, in Filter<Segment3> metadataManagers) { return this.GroupCore(blocksets, in metadataManagers); }
    void ICollector.Store(Container<TextLineAccumulator> line, in Filter<Segment3> metadataManagers) { this.RemoveOverlaps(line, in metadataManagers); }
}

internal sealed class ThemeColorInfo
{
    internal ZenbeMex.Themes.ThemeColor themeColor;
    internal int firstValue;
    internal int secondValue;

    internal ThemeColorInfo(ZenbeMex.Themes.ThemeColor color, int first, int second)
    {
        themeColor = color;
        firstValue = first;
        secondValue = second;
    }
}

internal sealed class RenderState2
{
    internal int value1;
    internal int value2;
    internal int value3;
    internal int value4;
    internal int value5;
    internal int value6;
    internal int value7;
    internal int value8;
    internal IndentSpec indent;
    /// <summary>
    /// Each instance creates its own cellProperties list; the reference is readonly but the list
    /// contents can change.
    /// </summary>
    internal readonly List<CellProperties2> cellProperties = new List<CellProperties2>();
}

internal sealed class ElementVisitor
    : NodeVisitorBase
{
    public ElementVisitor() { }

    /// <summary>
    /// The visitor has no fields, so one shared instance serves every caller.
    /// </summary>
    public static readonly ElementVisitor Instance = new ElementVisitor();

    public override void VisitNode(EvalStack stack)
    {
        // Reads a node through the stack's bacu, takes its edrb value, and passes the result of
        // baco on that value to back.
        var node = stack.bacu();
        var start = node.edrb();
        stack.back(stack.baco(start));
    }
}

internal sealed class CommentExporter
    : ILayoutApplier
{
    private readonly SymbolTable symbolTable;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentRenderer2 renderer;

    internal CommentExporter(DocumentRenderer2 documentRenderer)
    {
        renderer = documentRenderer;
        symbolTable = new SymbolTable();
    }

    /// <summary>
    /// Apply and ApplyMetrics do nothing for this exporter; output is produced only in Refresh.
    /// </summary>
    void ILayoutApplier.Apply(BalloonLayoutElement d, FontProvider2 e)
    {
    }

    void ILayoutApplier.ApplyMetrics(ParagraphBox d, CellItem e)
    {
    }

    void ILayoutApplier.Refresh(BalloonLayoutElement d, FontProvider2 e)
    {
        // Every comment id is formatted together with the layout node's cpmm value, so the same
        // comment id under different nodes gives different strings.
        var startId = d.GetLayoutNode().cpmm();
        foreach (var span in d.GetVisibleSpans())
        {
            var rectangles = span.GetRectangles(d);
            var comment = span.GetComment();
            var commentId = FormatCommentId(startId, comment.Id);
            var parentId = FormatCommentId(startId, comment.ParentId);
            var author = comment.Author;
            // symbolTable lives as long as the exporter, so one author maps to the same table
            // entry, and therefore the same colour, for every span it exports.
            var color = ColorConverter3.epqv(GetSymbolTable().GetOrAdd(author));
            // The UTC timestamp is passed only when comment.fcmg() is true; otherwise
            // DateTime.MinValue stands for no date.
            var info = new ParagraphInfo(GetUnionBounds(rectangles), rectangles, author, comment.fcmo(), commentId, parentId, color, comment.fcmg() ? comment.DateTimeUtc : DateTime.MinValue);
            var group = new ShapeGroup(null);
            group.bcgl(info);
            // The listener is notified with the same info object that the group holds, before the
            // group is written to the output.
            renderer.GetListener().auoy(info);
            renderer.GetOutput().etyf(group);
        }
    }

    private static string FormatCommentId(int acommentRangeStartId, int acommentId)
    {
        // An id of -1 becomes an empty string, so a comment whose ParentId is -1 is exported with
        // an empty parent id.
        if (acommentId == -1)
            return string.Empty;
        else
            return string.Format(StringTable2.Lookup(-2076911707), acommentRangeStartId, acommentId);
    }

    private static RectangleF GetUnionBounds(IList<RectangleF> areas)
    {
        // Null or empty input gives RectangleF.Empty; otherwise the union grows from the first
        // rectangle, e.g. (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
        if (areas == null || areas.Count == 0)
            return RectangleF.Empty;
        var bounds = areas[0];
        for (int i = 1; i < areas.Count; i++)
            bounds = RectangleF.Union(bounds, areas[i]);
        return bounds;
    }

    private SymbolTable GetSymbolTable()
    {
        return symbolTable;
    }
}

internal sealed class UrlFieldResolver
    : xmy
{
    public UrlFieldResolver(ShapeBase2 shape)
        : base(shape)
    {
    }

    internal override string GetOpeningText()
    {
        // The opening and closing texts share the same table prefix and differ only in the fawo()
        // member that is appended, abrk for opening and dpxh for closing.
        return StringTable2.Lookup(-2076429886) + fawo().abrk();
    }

    internal override string GetClosingText()
    {
        return StringTable2.Lookup(-2076429886) + fawo().dpxh();
    }
}
