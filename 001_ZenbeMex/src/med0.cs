/*
 * Holds several separate helpers that share this file. The path helpers build PathData from
 * polylines, arcs, rounded rectangles and closed cardinal splines, converting spline pieces to
 * cubic Bezier points. PipelineStep collects paragraphs into ParagraphBoundsGroup lists, holding
 * some back while a padding sink is set. BlockRowLoader copies slices of component rows into
 * ten-slot block arrays and can resume where a consumer refused them. MimeContentWriter streams
 * bytes out as quoted-printable or base64 lines. The rest covers Bezier length, subdivision and
 * chaining, a checked pair of identities, contour building with a corner adjustment, and a path
 * record reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

internal static class GeometryFactory
{
    /// <summary>
    /// Yields a PathData with exactly one figure; `closed` is passed as the third argument to
    /// PathFigure.copg and the second is always false.
    /// </summary>
    internal static PathData FromPolyline(PointF[] points, bool closed)
    {
        PathData data = new PathData();
        PathFigure figure = PathFigure.copg(points, false, closed);
        data.aeha().Add(figure);
        return data;
    }
    /// <summary>
    /// Makes one figure per inner array, all with the same `closed` flag, in input order; an empty
    /// outer array gives a PathData with no figures.
    /// </summary>
    internal static PathData FromPolylines(PointF[][] polylines, bool closed)
    {
        PathData data = new PathData();
        foreach (PointF[] points in polylines)
        {
            PathFigure figure = PathFigure.copg(points, false, closed);
            data.aeha().Add(figure);
        }
        return data;
    }
    internal static PathData FromPoints(PointF[] points)
    {
        PathData data = new PathData();
        PathFigure figure = PathFigure.copg(points);
        data.aeha().Add(figure);
        return data;
    }

    /// <summary>
    /// The figure is added to the data before the arc is put into it, so the data already holds the
    /// figure that receives the arc.
    /// </summary>
    internal static PathData FromArcSegment(RectangleF bounds, PointF start, PointF end, ArcDirection direction)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = ArcGeometry2.ComputeArcWithMode(bounds, start, end, direction);
        figure.copg(arc);
        return data;
    }

    /// <summary>
    /// Same single-arc figure as FromArcSegment, but the arc comes from a start angle and sweep in
    /// degrees or radians as ArcGeometry takes them, widened to double.
    /// </summary>
    internal static PathData FromArcRadii(RectangleF bounds, float startAngle, float sweepAngle)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = new ArcGeometry(bounds, (double)startAngle, (double)sweepAngle);
        figure.copg(arc);
        return data;
    }

    internal static PathData FromRectangle(RectangleF bounds)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = new ArcGeometry(bounds);
        figure.copg(arc);
        return data;
    }

    /// <summary>
    /// After the arc, appends one line shape through arc.dubo() and arc.dubh(), so the figure holds
    /// two parts; the direction is fixed to Clockwise, unlike FromArcSegment.
    /// </summary>
    internal static PathData FromArcSector(RectangleF bounds, PointF start, PointF end)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = ArcGeometry2.ComputeArcWithMode(bounds, start, end, ArcDirection.Clockwise);
        figure.copg(arc);
        PathShape3 lines = new PathShape3();
        lines.dwdj().Add(arc.dubo());
        lines.dwdj().Add(arc.dubh());
        figure.copk().Add(lines);
        return data;
    }
    /// <summary>
    /// Angle-based twin of FromArcSector: the same arc plus a line shape through arc.dubo() and
    /// arc.dubh().
    /// </summary>
    internal static PathData FromArcRadiiClosed(RectangleF bounds, float startAngle, float sweepAngle)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = new ArcGeometry(bounds, (double)startAngle, (double)sweepAngle);
        figure.copg(arc);
        PathShape3 lines = new PathShape3();
        lines.dwdj().Add(arc.dubo());
        lines.dwdj().Add(arc.dubh());
        figure.copk().Add(lines);
        return data;
    }
    /// <summary>
    /// Differs from FromArcSector only in that the appended line shape holds the single point
    /// arc.dubh().
    /// </summary>
    internal static PathData FromArcSectorClosed(RectangleF bounds, PointF start, PointF end)
    {
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        ArcGeometry arc = ArcGeometry2.ComputeArcWithMode(bounds, start, end, ArcDirection.Clockwise);
        figure.copg(arc);
        PathShape3 lines = new PathShape3();
        lines.dwdj().Add(arc.dubh());
        figure.copk().Add(lines);
        return data;
    }
    /// <summary>
    /// Traces top edge, top-right arc, right edge, bottom-right arc, bottom edge, bottom-left arc,
    /// left edge, top-left arc. `corner` is the full size of each corner's arc box, so `half` acts
    /// as the radius. For rect (0,0,100,50) and corner 20x20, half is 10: the top line runs (10,0)
    /// to (90,0), the top-right arc sits in box (80,0,20,20) from (90,0) to (100,10), and the right
    /// line ends at (100,40).
    /// </summary>
    internal static PathData FromRoundedRectangle(RectangleF rect, SizeF corner)
    {
        // If either corner dimension passes MathUtil.efpi, the figure built by PathData.aegy for
        // the plain rectangle is returned and no arcs are made.
        if (MathUtil.efpi(corner.Width) || MathUtil.efpi(corner.Height))
            return PathData.aegy(rect);
        // Clamps each corner dimension to the rectangle's size. For a 100-wide rect and a 200-wide
        // corner the width becomes 100, half becomes 50, and the top line shrinks to the single
        // point (50,0) twice.
        float width = Math.Min(corner.Width, rect.Width);
        float height = Math.Min(corner.Height, rect.Height);
        corner = new SizeF(width, height);
        PathData data = new PathData();
        PathFigure figure = new PathFigure();
        data.aeha().Add(figure);
        SizeF half = new SizeF(corner.Width / 2f, corner.Height / 2f);
        // Only this first line shape holds two points; every later line shape holds just its end
        // point.
        PathShape3 topLine = new PathShape3();
        topLine.dwdj().Add(new PointF(rect.Left + half.Width, rect.Top));
        topLine.dwdj().Add(new PointF(rect.Right - half.Width, rect.Top));
        figure.copk().Add(topLine);
        ArcGeometry topRight = ArcGeometry2.ComputeArc(new RectangleF(rect.Right - corner.Width, rect.Top, corner.Width, corner.Height), new PointF(rect.Right - half.Width, rect.Top), new PointF(rect.Right, rect.Top + half.Height));
        figure.copg(topRight);
        PathShape3 rightLine = new PathShape3();
        rightLine.dwdj().Add(new PointF(rect.Right, rect.Bottom - half.Height));
        figure.copk().Add(rightLine);
        ArcGeometry bottomRight = ArcGeometry2.ComputeArc(new RectangleF(rect.Right - corner.Width, rect.Bottom - corner.Height, corner.Width, corner.Height), new PointF(rect.Right, rect.Bottom - half.Height), new PointF(rect.Right - half.Width, rect.Bottom));
        figure.copg(bottomRight);
        PathShape3 bottomLine = new PathShape3();
        bottomLine.dwdj().Add(new PointF(rect.Left + half.Width, rect.Bottom));
        figure.copk().Add(bottomLine);
        ArcGeometry bottomLeft = ArcGeometry2.ComputeArc(new RectangleF(rect.Left, rect.Bottom - corner.Height, corner.Width, corner.Height), new PointF(rect.Left + half.Width, rect.Bottom), new PointF(rect.Left, rect.Bottom - half.Height));
        figure.copg(bottomLeft);
        PathShape3 leftLine = new PathShape3();
        leftLine.dwdj().Add(new PointF(rect.Left, rect.Top + half.Height));
        figure.copk().Add(leftLine);
        ArcGeometry topLeft = ArcGeometry2.ComputeArc(new RectangleF(rect.Left, rect.Top, corner.Width, corner.Height), new PointF(rect.Left, rect.Top + half.Height), new PointF(rect.Left + half.Width, rect.Top));
        figure.copg(topLeft);
        return data;
    }
    /// <summary>
    /// Neighbouring Bezier pieces share end points, so `count` pieces need count*3+1 slots. Each
    /// pass writes four points but advances `position` by three, so segment[3] is overwritten by
    /// the next piece's segment[0]. With count 2 the array has 7 slots: pass one fills 0..3, pass
    /// two fills 3..6. With count 0 the result holds one default point. Needs offset+count+1 &lt;=
    /// points.Length.
    /// </summary>
    internal static PathData FromCurveSegments(PointF[] points, int offset, int count, float tension)
    {
        PointF[] bezier = new PointF[count * 3 + 1];
        int position = 0;
        for (int i = offset; i < offset + count; i++)
        {
            PointF[] segment = GetBezierSegment(points, i, tension);
            bezier[position++] = segment[0];
            bezier[position++] = segment[1];
            bezier[position++] = segment[2];
            bezier[position] = segment[3];
        }
        return FromPoints(bezier);
    }
    /// <summary>
    /// Builds a closed spline. The last point is put in front and the first two are repeated at the
    /// back, so each segment has a previous point and a point after its end. For A,B,C the extended
    /// array is C,A,B,C,A,B and the segments run A→B, B→C, C→A. An empty array throws on
    /// points[-1].
    /// </summary>
    internal static PathData FromCardinalSpline(PointF[] points, float tension)
    {
        int count = points.Length;
        PointF[] extended = new PointF[points.Length + 3];
        points.CopyTo(extended, 1);
        extended[0] = points[points.Length - 1];
        extended[points.Length + 1] = extended[1];
        extended[points.Length + 2] = extended[2];
        return FromCurveSegments(extended, 1, count, tension);
    }
    /// <summary>
    /// Turns one spline span into a cubic Bezier: each tangent is tension times the chord between
    /// the two neighbours, and the inner control points sit a third of a tangent inside the ends.
    /// With points (0,0),(3,0),(6,0),(9,0) at index 1 and tension 0.5, both tangents are (3,0), so
    /// the controls are (4,0) and (5,0).
    /// </summary>
    private static PointF[] GetBezierSegment(PointF[] points, int index, float tension)
    {
        PointF[] result = new PointF[4];
        // At the first point there is no predecessor, so the current point stands in for it;
        // `next` is not clamped, so index must be at most points.Length-2.
        int previous = index - 1;
        if (previous < 0)
            previous = 0;
        int current = index;
        int next = index + 1;
        int afterNext = index + 2;
        if (afterNext > points.Length - 1)
            afterNext = next;
        PointF start = points[current];
        PointF end = points[next];
        PointF startTangent = new PointF(tension * (points[next].X - points[previous].X), tension * (points[next].Y - points[previous].Y));
        PointF endTangent = new PointF(tension * (points[afterNext].X - points[current].X), tension * (points[afterNext].Y - points[current].Y));
        PointF control1 = new PointF((startTangent.X + 3f * start.X) / 3f, (startTangent.Y + 3f * start.Y) / 3f);
        PointF control2 = new PointF((3f * end.X - endTangent.X) / 3f, (3f * end.Y - endTangent.Y) / 3f);
        result[0] = start;
        result[1] = control1;
        result[2] = control2;
        result[3] = end;
        return result;
    }
}
/// <summary>
/// Paragraphs given to SetContent go straight into `items` while no padding is set, and into
/// `pendingItems` otherwise. SetVisible moves the current `items` into a new ParagraphBoundsGroup.
/// CollectSegments runs BuildFigures, sends paragraphs that have children to the sink, groups what
/// is left, and returns the list of groups.
/// </summary>
internal abstract class PipelineStep : LayoutBase5, ISectionBounds
{
    /// <summary>
    /// Set only by SetPadding. CollectSegments calls sink.Apply with no null check, so SetPadding
    /// has to come first whenever dmar() yields a paragraph with children.
    /// </summary>
    private IAirSink sink;
    private List<Paragraph2> items;
    /// <summary>
    /// Holds paragraphs that arrived while padding was set; FlushPending appends them to `items` in
    /// arrival order.
    /// </summary>
    private List<Paragraph2> pendingItems;
    /// <summary>
    /// Grows with each SetVisible that finds items and is replaced only by Reset, so repeated
    /// CollectSegments calls return an ever longer list.
    /// </summary>
    private List<ParagraphBoundsGroup> groups;
    private RectangleF bounds;
    private RectangleF clipBounds;
    private IAirSink padding;
    protected abstract void BuildFigures();
    internal PipelineStep()
    {
        Reset();
    }
    public RectangleF GetBounds()
    {
        return bounds;
    }
    private void StoreBounds(RectangleF value)
    {
        bounds = value;
    }
    public RectangleF GetClipBounds()
    {
        return clipBounds;
    }
    private void StoreClipBounds(RectangleF value)
    {
        clipBounds = value;
    }
    public IAirSink GetPadding()
    {
        return padding;
    }
    private void StorePadding(IAirSink value)
    {
        padding = value;
    }
    /// <summary>
    /// True only when there is at least one item and the first one reports IsRightToLeft; an empty
    /// list gives false.
    /// </summary>
    public bool IsVisible()
    {
        return items.Count >= 1 && items[0].IsRightToLeft();
    }
    public Paragraph2 GetContent()
    {
        return items.LastOrDefault();
    }
    /// <summary>
    /// Gives the newest item whose IsRightToLeft is false, or null if none qualifies or the list is
    /// empty.
    /// </summary>
    public Paragraph2 GetHeader()
    {
        return items.LastOrDefault(item => !item.IsRightToLeft());
    }

    /// <summary>
    /// Replaces all three lists and empties both rectangles; `sink` and `padding` keep their
    /// values.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        items = new List<Paragraph2>();
        pendingItems = new List<Paragraph2>();
        groups = new List<ParagraphBoundsGroup>();
        StoreBounds(RectangleF.Empty);
        StoreClipBounds(RectangleF.Empty);
    }

    public override void Extend(Paragraph2 paragraph)
    {
        base.Extend(paragraph);
        // RectangleF.Union with an empty rectangle at (0,0) would pull the origin in, so the first
        // paragraph's rectangle is taken as is. For example, a first paragraph at (10,10,5,5)
        // gives (10,10,5,5), not (0,0,15,15).
        StoreBounds(GetBounds().IsEmpty ? paragraph.ComputeLeftBounds() : RectangleF.Union(GetBounds(), paragraph.ComputeLeftBounds()));
        StoreClipBounds(GetClipBounds().IsEmpty ? paragraph.ComputeRightBounds() : RectangleF.Union(GetClipBounds(), paragraph.ComputeRightBounds()));
    }
    /// <summary>
    /// After the current items are moved into a new group and cleared, pending items are flushed
    /// again. They then start the next group instead of joining this one. With no items, nothing is
    /// added to `groups`.
    /// </summary>
    public void SetVisible(bool flushPending)
    {
        if (flushPending)
        {
            FlushPending();
        }
        if (items.Count != 0)
        {
            ParagraphBoundsGroup group = new ParagraphBoundsGroup();
            foreach (Paragraph2 item in items)
            {
                group.dxup(item);
            }
            items.Clear();
            FlushPending();
            groups.Add(group);
        }
    }
    /// <summary>
    /// Clearing the padding to null at once releases held paragraphs into `items`, so the next
    /// SetVisible groups them.
    /// </summary>
    public void SetPadding(IAirSink newSink, IAirSink newPadding)
    {
        sink = newSink;
        StorePadding(newPadding);
        if (GetPadding() == null)
        {
            FlushPending();
        }
    }
    public void SetContent(Paragraph2 paragraph)
    {
        if (GetPadding() == null)
        {
            items.Add(paragraph);
            return;
        }
        pendingItems.Add(paragraph);
    }
    /// <summary>
    /// BuildFigures runs first so the paragraphs it produces are seen by the sink loop.
    /// SetVisible(true) then flushes pending items before grouping, so every collected paragraph
    /// lands in a group.
    /// </summary>
    protected sealed override IReadOnlyCollection<ParagraphBoundsGroup> CollectSegments()
    {
        BuildFigures();
        foreach (Paragraph2 paragraph in dmar())
        {
            if (paragraph.GetChildren().Count != 0)
            {
                sink.Apply(paragraph);
            }
        }
        SetVisible(true);
        return groups;
    }
    private void FlushPending()
    {
        if (pendingItems.Count > 0)
        {
            items.AddRange(pendingItems);
            pendingItems.Clear();
        }
    }
}
/// <summary>
/// Each successful Load(byte[][][]) handles one row of blocks: for each line and column it fills
/// `blocks` with slices of every component's rows, topped up with filler entries, and offers it to
/// layout.boys.duas. A refusal saves the line and column, and the next call starts again at that
/// same column.
/// </summary>
internal sealed class BlockRowLoader : ILoader
{
    private ImageLayout layout;
    private int rowIndex;
    private int columnStart;
    private int lineStart;
    private int lineCount;
    private JaggedBuffer<ShortBuffer>[] buffers;
    /// <summary>
    /// fillerBlocks[i] has 10-i entries that point at shared[i..9], so fillerBlocks[k][0] is always
    /// shared[k] for any k. Writes through a filler entry change that shared buffer for every later
    /// use.
    /// </summary>
    private ShortBuffer[][] fillerBlocks = new ShortBuffer[10][];
    public BlockRowLoader(ImageLayout layout, JaggedBuffer<ShortBuffer>[] buffers)
    {
        this.layout = layout;
        this.buffers = buffers;
        ShortBuffer[] shared = new ShortBuffer[10];
        for (int i = 0; i < 10; i++)
            shared[i] = new ShortBuffer();
        for (int i = 0; i < 10; i++)
        {
            fillerBlocks[i] = new ShortBuffer[10 - i];
            for (int j = i; j < 10; j++)
                fillerBlocks[i][j - i] = shared[j];
        }
    }
    /// <summary>
    /// Any mode other than ChunkMode.email is passed as ErrorCode4.cifg to layout.daxj; in every
    /// case the row counter and resume position start over.
    /// </summary>
    public void Load(ChunkMode mode)
    {
        if (mode != ChunkMode.email)
            layout.daxj(ErrorCode4.cifg);
        rowIndex = 0;
        ResetPosition();
    }
    public bool Load(byte[][][] data)
    {
        int blockIndex, block, line;
        ShortBuffer[][] blocks;
        int column, component;
        ParagraphFormat4 format;
        int row, index, k;
        ShortBuffer[][][] componentRows = new ShortBuffer[4][][];
        ParagraphFormat4 componentFormat;
        for (index = 0; index < layout.boxx; index++)
        {
            // Each component takes its rows for the current block row: SpaceBefore() rows starting
            // at rowIndex*SpaceBefore() in the buffer chosen by LeftIndent(). For SpaceBefore 8
            // and rowIndex 2, that is rows 16 to 23.
            componentFormat = layout.bpab()[layout.boxy[index]];
            componentRows[index] = buffers[componentFormat.LeftIndent()].GetSegment(rowIndex * componentFormat.SpaceBefore(), componentFormat.SpaceBefore());
        }
        int start, end;
        int lastColumn = layout.boxz - 1;
        int lastRow = layout.boxw - 1;
        blocks = new ShortBuffer[10][];
        // lineStart and columnStart come from the last refusal, or are 0 after ResetPosition, so a
        // resumed call repeats the refused column.
        for (line = lineStart; line < lineCount; line++)
        {
            for (column = columnStart; column < layout.boxz; column++)
            {
                blockIndex = 0;
                for (component = 0; component < layout.boxx; component++)
                {
                    format = layout.bpab()[layout.boxy[component]];
                    int offset = column * format.ddte;
                    // The last column uses ddti real entries and every other column uses ddte; the
                    // gap up to ddte is filled with filler entries.
                    int available = column < lastColumn ? format.ddte : format.ddti;
                    for (row = 0; row < format.borderIndex; row++)
                    {
                        block = 0;
                        // Before the last block row every row is real; on the last row only rows
                        // with row+line below tableDepth take real data, and the rest become
                        // filler.
                        if (rowIndex < lastRow || row + line < format.tableDepth)
                        {
                            for (; block < available; block++)
                            {
                                end = componentRows[component][row + line].Length;
                                start = offset + block;
                                // Copies the references from start = offset+block up to the end of
                                // the source row, so each entry runs to the row's end rather than
                                // a fixed width.
                                blocks[blockIndex] = new ShortBuffer[end - start];
                                for (k = start; k < end; k++)
                                    blocks[blockIndex][k - start] = componentRows[component][row + line][k];
                                blockIndex++;
                            }
                        }
                        for (; block < format.ddte; block++)
                        {
                            blocks[blockIndex] = fillerBlocks[blockIndex];
                            // The filler's first value is copied from the previous slot's first
                            // value, so padding repeats the last real value; this needs at least
                            // one earlier slot.
                            blocks[blockIndex][0][0] = blocks[blockIndex - 1][0][0];
                            blockIndex++;
                        }
                    }
                }
                if (!layout.boys.duas(blocks))
                {
                    lineStart = line;
                    columnStart = column;
                    return false;
                }
            }
            // Only the first resumed line skips columns; later lines start at column 0.
            columnStart = 0;
        }
        rowIndex++;
        ResetPosition();
        return true;
    }
    /// <summary>
    /// With more than one component one line is taken per call. With a single component a non-last
    /// row takes SpaceBefore() lines and the last row takes tableDepth lines.
    /// </summary>
    private void ResetPosition()
    {
        if (layout.boxx > 1)
            lineCount = 1;
        else if (rowIndex < layout.boxw - 1)
            lineCount = layout.bpab()[layout.boxy[0]].SpaceBefore();
        else
            lineCount = layout.bpab()[layout.boxy[0]].tableDepth;
        columnStart = 0;
        lineStart = 0;
    }
}
/// <summary>
/// Both writers read the input in chunks into one shared buffer and write lines through the given
/// StreamWriter; neither flushes nor closes it.
/// </summary>
internal sealed class MimeContentWriter
{
    private readonly StreamWriter writer;
    /// <summary>
    /// 4096 bytes per read plus up to 56 bytes carried over in WriteBase64 gives 4152.
    /// </summary>
    private readonly byte[] readBuffer;
    private readonly char[] lineBuffer;
    private int lineLength;
    internal MimeContentWriter(StreamWriter writer)
    {
        this.writer = writer;
        readBuffer = new byte[4152];
        lineBuffer = new char[78];
    }
    /// <summary>
    /// Works one byte behind the reader so each byte is handled knowing the byte after it. The
    /// limit is 76 characters per line, with '=' marking a soft break. An empty stream writes
    /// nothing.
    /// </summary>
    internal void WriteQuotedPrintable(Stream input)
    {
        byte current;
        int remaining;
        int count = input.Read(readBuffer, 0, 4096);
        if (count != 0)
        {
            lineLength = 0;
            int i;
            byte next;
            bool moreData = true;
            int first = 1;
            current = readBuffer[0];
            while (true)
            {
                for (i = first; i < count; i++)
                {
                    next = readBuffer[i];
                    remaining = 76 - lineLength;
                    // Printable ASCII 33 to 126 except '=' goes out literally. If only one column
                    // is left it breaks first, unless a CR follows, since then the byte is last on
                    // the line.
                    if (current > 32 && current != 61 && current < 127)
                    {
                        if (remaining <= 1 && next != 13)
                            SoftBreak();
                        Append(current);
                    }
                    else if (current == 13)
                    {
                        Append(current);
                    }
                    else if (current == 10)
                    {
                        // LF is appended after the preceding CR and the buffer is written with
                        // Write rather than WriteLine, because the line end is already in the
                        // buffer.
                        Append(current);
                        FlushLine();
                    }
                    else if (current == 32 || current == 9)
                    {
                        // Space or tab just before CR would be trailing whitespace, so it is
                        // encoded in three columns and needs a break if fewer remain.
                        if (next == 13)
                        {
                            if (remaining < 3)
                                SoftBreak();
                            AppendEncoded(current);
                        }
                        else
                        {
                            // Elsewhere whitespace stays literal but must not take the last
                            // column, which a soft break needs. At lineLength 74 (2 left) the
                            // space goes to column 75 and '=' to 76; with 1 left the break comes
                            // first.
                            switch (remaining)
                            {
                                case 1:
                                    SoftBreak();
                                    Append(current);
                                    break;
                                case 2:
                                    Append(current);
                                    SoftBreak();
                                    break;
                                default:
                                    Append(current);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Other bytes take three columns as =XX. With exactly three left the code
                        // breaks anyway unless a CR follows, which keeps the next character from
                        // being stranded without room for '='.
                        if (remaining < 3 || remaining == 3 && next != 13)
                            SoftBreak();
                        AppendEncoded(current);
                    }
                    current = next;
                }
                if (!moreData)
                    break;
                first = 0;
                count = input.Read(readBuffer, 0, 4096);
                // At the end a CR is put in as lookahead, so the last real byte is treated as
                // ending a line: trailing space or tab gets encoded. The synthetic CR itself is
                // never written because the loop stops after that pass.
                if (count == 0)
                {
                    moreData = false;
                    count = 1;
                    readBuffer[0] = 13;
                }
            }
            if (lineLength != 0)
                EndLine();
        }
    }
    private void Append(byte value)
    {
        lineBuffer[lineLength++] = (char)value;
    }
    private void AppendEncoded(byte value)
    {
        lineBuffer[lineLength++] = '=';
        // The two characters returned by StringHelper.brpr follow the '='.
        char[] hex = StringHelper.brpr(value);
        lineBuffer[lineLength++] = hex[0];
        lineBuffer[lineLength++] = hex[1];
    }
    private void FlushLine()
    {
        writer.Write(lineBuffer, 0, lineLength);
        lineLength = 0;
    }
    private void EndLine()
    {
        writer.WriteLine(lineBuffer, 0, lineLength);
        lineLength = 0;
    }
    private void SoftBreak()
    {
        lineBuffer[lineLength++] = '=';
        EndLine();
    }
    /// <summary>
    /// Groups of 57 bytes become exactly 76 base64 characters per line. Leftover bytes are moved to
    /// the front and the next read lands after them. For 4100 bytes on hand, 71 lines use 4047
    /// bytes and 53 carry over. The tail is written once at the end; an empty stream writes
    /// nothing.
    /// </summary>
    internal void WriteBase64(Stream input)
    {
        int carry = 0;
        while (true)
        {
            int offset, total;
            int read = input.Read(readBuffer, carry, 4096);
            if (read == 0)
                break;
            total = carry + read;
            int lines = total / 57;
            if (lines != 0)
            {
                offset = 0;
                int left = lines;
                while (--left >= 0)
                {
                    string encoded = Convert.ToBase64String(readBuffer, offset, 57);
                    writer.WriteLine(encoded);
                    offset += 57;
                }
                carry = total - offset;
                Array.Copy(readBuffer, offset, readBuffer, 0, carry);
            }
            else
            {
                carry = total;
            }
        }
        if (carry > 0)
        {
            string rest = Convert.ToBase64String(readBuffer, 0, carry);
            writer.WriteLine(rest);
        }
    }
}
/// <summary>
/// The two offsets are only stored and returned; ReadByte does not look at them and returns the
/// constant 3 on every call.
/// </summary>
internal sealed class OffsetByteSource : ByteSource
{
    private int startOffset;
    private int endOffset;
    public OffsetByteSource()
    {
    }
    public int StartOffset()
    {
        return startOffset;
    }
    public void SetStartOffset(int value)
    {
        startOffset = value;
    }
    public int EndOffset()
    {
        return endOffset;
    }
    public void SetEndOffset(int value)
    {
        endOffset = value;
    }
    public override byte ReadByte()
    {
        return 3;
    }
}
internal static class BezierHelper
{
    /// <summary>
    /// Uses the closed form for the length of a quadratic Bezier, with a, b and c the coefficients
    /// of the squared speed polynomial. When start, control and end give a zero second difference,
    /// as with (0,0),(1,0),(2,0), the curve is straight. The result then comes from the
    /// end-minus-start differences passed through MathUtil.efpg.
    /// </summary>
    public static float ArcLength(PointF start, PointF control, PointF end)
    {
        float b;
        float ax = start.X - 2f * control.X + end.X;
        float ay = start.Y - 2f * control.Y + end.Y;
        if (ax == 0f && ay == 0f)
            return (float)Math.Sqrt(MathUtil.efpg(end.X - start.X) + MathUtil.efpg(end.Y - start.Y));
        float a;
        double sqrtA;
        float bx = 2f * control.X - 2f * start.X;
        float by = 2f * control.Y - 2f * start.Y;
        a = 4f * (ax * ax + ay * ay);
        b = 4f * (ax * bx + ay * by);
        float c = bx * bx + by * by;
        double sumRoot = 2d * Math.Sqrt(a + b + c);
        sqrtA = Math.Sqrt(a);
        double a32 = 2f * a * sqrtA;
        double cRoot = 2d * Math.Sqrt(c);
        double ratio = b / sqrtA;
        return (float)((a32 * sumRoot + sqrtA * b * (sumRoot - cRoot) + (4f * c * a - b * b) * Math.Log((2d * sqrtA + ratio + sumRoot) / (ratio + cRoot))) / (4d * a32));
    }

    /// <summary>
    /// Follows de Casteljau's construction with GeometryHelper3.evjb: three first-level points, two
    /// second-level points and one shared point. The shared point ends the first returned curve and
    /// starts the second. Needs at least four points; only the first four are used.
    /// </summary>
    public static PointF[][] SplitCubic(PointF[] points)
    {
        PointF mid01 = GeometryHelper3.evjb(points[0], points[1]);
        PointF mid12 = GeometryHelper3.evjb(points[1], points[2]);
        PointF mid23 = GeometryHelper3.evjb(points[2], points[3]);
        PointF left = GeometryHelper3.evjb(mid01, mid12);
        PointF right = GeometryHelper3.evjb(mid12, mid23);
        PointF center = GeometryHelper3.evjb(left, right);
        return new[] { new[] { points[0], mid01, left, center }, new[] { center, right, mid23, points[3] } };
    }
    public static BezierPointList Subdivide(PointF p0, PointF p1, PointF p2, PointF p3)
    {
        return Subdivide(p0, p1, p2, p3, 4);
    }
    /// <summary>
    /// Splits in place in rounds: the whole curve starts in slot 0 and each round splits every
    /// filled slot, writing its second half `step` slots later. With 4 slots, slot 0 splits into 0
    /// and 2, then 0 into 0,1 and 2 into 2,3. Only a power-of-two count fills every slot.
    /// </summary>
    private static BezierPointList Subdivide(PointF p0, PointF p1, PointF p2, PointF p3, int segmentCount)
    {
        ArcData segments = new ArcData(segmentCount);
        segments.cbci(p0, p1, p2, p3);
        int index, step, i;
        for (i = 1; i < segmentCount; i++)
            segments.cbci(PointF.Empty, PointF.Empty, PointF.Empty, PointF.Empty);
        int stride = segmentCount;
        for (step = stride / 2; step > 0; step /= 2)
        {
            index = 0;
            while (index < segmentCount)
            {
                p0 = segments.cbci(index);
                p1 = segments.cbcj(index);
                p2 = segments.cbck(index);
                p3 = segments.cbcl(index);
                PointF mid01 = GeometryHelper3.evjb(p0, p1);
                PointF mid12 = GeometryHelper3.evjb(p1, p2);
                PointF mid23 = GeometryHelper3.evjb(p2, p3);
                PointF left = GeometryHelper3.evjb(mid01, mid12);
                PointF right = GeometryHelper3.evjb(mid12, mid23);
                PointF center = GeometryHelper3.evjb(left, right);
                segments.cbcj(index, mid01);
                segments.cbck(index, left);
                segments.cbcl(index, center);
                segments.cbci(index + step, center);
                segments.cbcj(index + step, right);
                segments.cbck(index + step, mid23);
                segments.cbcl(index + step, p3);
                index += stride;
            }
            stride = step;
        }
        return segments.cbci();
    }
    /// <summary>
    /// Joins cubic segments whose end point (index 3) equals another's start point (index 0), using
    /// exact PointF equality. If several segments share an end point, the last index wins. Chains
    /// are concatenated into one list with no marker between them. Example: s0 A→B, s1 C→A, s2 B→D
    /// gives s1, s0, s2.
    /// </summary>
    public static List<PointF[]> ChainSegments(List<PointF[]> segments)
    {
        if (segments == null || segments.Count == 0)
            return new List<PointF[]>();
        int i;
        List<PointF[]> chain;
        UniqueSet<int> used;
        int start, found;
        bool extended;
        Dictionary<PointF, int> byStart = new Dictionary<PointF, int>();
        Dictionary<PointF, int> byEnd = new Dictionary<PointF, int>();
        used = new UniqueSet<int>();
        for (i = 0; i < segments.Count; i++)
        {
            byStart[segments[i][0]] = i;
            byEnd[segments[i][3]] = i;
        }
        chain = new List<PointF[]>();
        for (start = 0; start < segments.Count; start++)
        {
            if (!used.ehts(start))
            {
                int chainStart = chain.Count;
                chain.Add(segments[start]);
                used.Add(start);
                do
                {
                    extended = false;
                    PointF tail = chain[chain.Count - 1][3];
                    PointF head = chain[chainStart][0];
                    // Growing forward at the tail is tried first; only when that fails is a
                    // predecessor put in front of the chain's head, one segment per loop.
                    if (byStart.TryGetValue(tail, out found) && !used.ehts(found))
                    {
                        chain.Add(segments[found]);
                        used.Add(found);
                        extended = true;
                    }
                    else if (byEnd.TryGetValue(head, out found) && !used.ehts(found))
                    {
                        chain.Insert(chainStart, segments[found]);
                        used.Add(found);
                        extended = true;
                    }
                }
                while (extended);
            }
        }
        return chain;
    }
}
internal sealed class FieldOperandPair : ICipherParameters
{
    private readonly ScopedIdentity first;
    private readonly ScopedIdentity second;
    /// <summary>
    /// Both identities must be non-null and agree on ciwo(); otherwise the constructor throws
    /// before storing either.
    /// </summary>
    public FieldOperandPair(ScopedIdentity first, ScopedIdentity second)
    {
        if (first == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077779393));
        if (second == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077779404));
        if (!first.ciwo().Equals(second.ciwo()))
            throw new ArgumentException(StringTable2.Lookup(-2077779423));
        this.first = first;
        this.second = second;
    }
    public ScopedIdentity First()
    {
        return first;
    }
    public ScopedIdentity Second()
    {
        return second;
    }
}
internal sealed class ShapeVisitorHost
{
    private readonly DocumentModel document;
    private ShapeVisitorHost(DocumentModel document)
    {
        this.document = document;
    }
    internal static DrawingShape BuildContour(DocumentModel document, ITextMeasure measure)
    {
        ShapeVisitorHost host = new ShapeVisitorHost(document);
        return host.CreateContour(measure);
    }
    internal static ShapeGroup BuildContours(DocumentModel document, ITextMeasure measure)
    {
        ShapeVisitorHost host = new ShapeVisitorHost(document);
        return host.CreateContours(measure);
    }
    /// <summary>
    /// Sets bvsi() to the measure's width and height before building, so every item is built
    /// against that size. Yields null when no figures resulted.
    /// </summary>
    private DrawingShape CreateContour(ITextMeasure measure)
    {
        document.bvsi().cbur(measure.GetWidth(), measure.GetHeight());
        DrawingShape shape = new DrawingShape();
        foreach (ContourItem item in document.bvsk())
            ContentBuilder.BuildInto(item, shape, measure);
        if (shape.dbye().aehc() == 0)
            return null;
        return shape;
    }
    /// <summary>
    /// Items whose ekdy() is false are added first and those where it is true come after, so the
    /// second kind always follows in the group's order, whatever their order in the document.
    /// </summary>
    private ShapeGroup CreateContours(ITextMeasure measure)
    {
        document.bvsi().cbur(measure.GetWidth(), measure.GetHeight());
        ShapeGroup group = new ShapeGroup(null);
        AddContours(document.bvsk(), group, measure, false);
        AddContours(document.bvsk(), group, measure, true);
        this.AdjustCorners(group, measure);
        return group;
    }
    private static void AddContours(IList<ContourItem> items, ShapeGroup group, ITextMeasure measure, bool flag)
    {
        for (int i = 0; i < items.Count; i++)
        {
            ContourItem item = items[i];
            if (item.ekdy() == flag)
            {
                DrawingShape shape = ContentBuilder.Build(item, measure);
                if (shape != null)
                    group.ahsr(shape);
            }
        }
    }
    /// <summary>
    /// Acts only when the measure is empty, bvsj() matches the looked-up string, and the group
    /// holds one shape. That shape must have one figure, a non-null dbyc() and copj() equal to 3;
    /// otherwise nothing changes.
    /// </summary>
    private void AdjustCorners(ShapeGroup group, ITextMeasure measure)
    {
        if (!measure.IsEmpty())
            return;
        if (document.bvsj() != StringTable2.Lookup(-2076717074) || group.ahss() != 1)
            return;
        DrawingShape shape = (DrawingShape)group[0];
        if (shape.dbye().aehc() != 1)
            return;
        if (shape.dbyc() == null)
            return;
        PathFigure figure = shape.dbye().aeha()[0];
        if (figure.copj() != 3)
            return;
        float dx1, dy1, dx2, dy2;
        double size = Math.Min(measure.GetWidth(), measure.GetHeight());
        // If the smaller side of the measure is below ceea, the offset is half of that side.
        // Otherwise it is half of ceea. For example, ceea 4 with side 10 gives 2, and ceea 4
        // with side 2 gives 1.
        float offset = size < shape.dbyc().ceea() ? (float)size / 2f : shape.dbyc().ceea() / 2f;
        dx1 = offset;
        dy1 = offset;
        dx2 = offset;
        dy2 = offset;
        // Moves the ends of the first three segments by `offset`: segment 0 from (-o,-o) to
        // (+o,-o), segment 1 from (+o,-o) to (+o,+o), segment 2 from (+o,+o) to (-o,+o). For
        // offset 2, segment 0's start moves by (-2,-2).
        OffsetSegment(figure, 0, -dx1, -dy1, dx2, -dy2);
        OffsetSegment(figure, 1, dx1, -dy1, dx2, dy2);
        OffsetSegment(figure, 2, dx1, dy1, -dx2, dy2);
    }
    /// <summary>
    /// Segments that are not PathShape3 are left alone; for line shapes only the points at index 0
    /// and 1 move.
    /// </summary>
    private static void OffsetSegment(PathFigure figure, int index, float startDx, float startDy, float endDx, float endDy)
    {
        PathShape3 lines = figure.copk()[index] as PathShape3;
        if (lines != null)
        {
            OffsetPoint(lines.dwdj(), 0, startDx, startDy);
            OffsetPoint(lines.dwdj(), 1, endDx, endDy);
        }
    }
    private static void OffsetPoint(PointList2 points, int index, float dx, float dy)
    {
        PointF point = points[index];
        points[index] = new PointF(point.X + dx, point.Y + dy);
    }
}
internal sealed class DefaultCompoundFilter : CompoundFilter
{
    /// <summary>
    /// Passes four entries from StringTable2 as the four base-constructor arguments.
    /// </summary>
    internal DefaultCompoundFilter() : base(StringTable2.Lookup(-2076441614), StringTable2.Lookup(-2076442315), StringTable2.Lookup(-2076442353), StringTable2.Lookup(-2076442285)) { }
}
internal abstract class PropertyIds
{
    protected PropertyIds() { }
    /// <summary>
    /// These fields are read from Algorithms once, when this type is initialised.
    /// </summary>
    public static readonly ResourceKey2 Id1 = Algorithms.aggs;
    public static readonly ResourceKey2 Id2 = Algorithms.aggt;
    public static readonly ResourceKey2 Id3 = Algorithms.aggu;
    public static readonly ResourceKey2 Id4 = Algorithms.aggv;
    public static readonly ResourceKey2 Id5 = Algorithms.agiu;
    public static readonly ResourceKey2 Id6 = Algorithms.aght;
}
internal sealed class PathDataReader : PayloadReaderBase
{
    public PathDataReader()
    {
    }
    /// <summary>
    /// Fields are read in a fixed order, which must match the writer: origin, count, flags, a
    /// FontSpec2 value, two singles, then the bounds unless agvi is set. Last come `count` codes if
    /// agso is set, otherwise wide or narrow text of `count` units. All fields are read even when
    /// count is 0, so the stream advances past the record and PathData2.bftb() is stored.
    /// </summary>
    protected override void ReadBody()
    {
        int count;
        PathFlags flags;
        int[] codes;
        string text;
        PointF origin = dnds().bgwq();
        count = dnds().ReadInt32();
        flags = (PathFlags)dnds().ReadInt32();
        bmes((FontSpec2)dnds().ReadInt32());
        bmes(dnds().ReadSingle());
        bmet(dnds().ReadSingle());
        RectangleF bounds;
        bounds = default(RectangleF);
        if ((flags & PathFlags.agvi) == 0)
            bounds = dnds().bgwt();
        codes = null;
        text = null;
        bool hasCodes = (flags & PathFlags.agso) != 0;
        bool isWide = (flags & PathFlags.axvo) != 0;
        if (hasCodes)
            codes = dnds().bgwp(count);
        else
            text = isWide ? dnds().bgws(count) : dnds().bgwr(count);
        bmes(count == 0 ? PathData2.bftb() : new PathData2(origin, bounds, flags, null, codes, text));
    }
}
