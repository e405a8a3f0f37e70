/*
 * Holds several independent internal helpers for a document and chart model: a filterable copied
 * sequence, a grid node with a rows-by-columns cell array, string-to-enum converters for table
 * properties, a builder that derives a key pair from a source, a chart layout that sizes
 * pictograph or bar plots, a writer that wraps recorded content in directional marks, a bit-flag
 * holder, an IO exception type and a list kept sorted by order at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Copies the input once, so later changes to the source collection do not show up in enumerations.
/// </summary>
internal sealed class FilteredSequence<T0> : ItemCollection5<T0>
{
    private readonly List<T0> items;
    internal FilteredSequence(IEnumerable<T0> d)
    {
        this.items = new List<T0>(d);
    }

    /// <summary>
    /// Nothing runs until the result is iterated; a null filter lets every item through, otherwise
    /// only items the filter accepts are yielded, in list order.
    /// </summary>
    IEnumerable<T0> ItemCollection5<T0>.EnumerateMatches(IFilter<T0> d)
    {
        return Enumerate(this, d);

        IEnumerable<T0> Enumerate(FilteredSequence<T0> owner, IFilter<T0> filter)
        {
            foreach (T0 y in owner.items)
            {
                if (filter != null && !filter.Accepts(y))
                    continue;

                yield return y;
            }
        }
    }
}

internal sealed class CellGrid : Inline2
{
    private readonly IReadOnlyCollection<GridRow> rows;
    private readonly IReadOnlyCollection<GridColumn> columns;
    private readonly GridCell[,] cells;

    public CellGrid(RectangleF d, IReadOnlyCollection<GridRow> e, IReadOnlyCollection<GridColumn> x)
        : base(d)
    {
        this.rows = e;
        this.columns = x;
        // The array is sized rows.Count by columns.Count from the counts at construction, and
        // every slot starts null until a caller fills it through GetCells.
        this.cells = new GridCell[e.Count, x.Count];
    }

    /// <summary>
    /// Building a grid from a paragraph is refused: this constructor always throws after the base
    /// constructor runs.
    /// </summary>
    public CellGrid(Paragraph4 d)
        : base(d)
    {
        throw new InvalidOperationException(StringTable.Get(1246908499));
    }

    [SpecialName]
    public override NodeKind GetNodeKind()
    {
        return NodeKind.CellGrid;
    }

    public IReadOnlyCollection<GridRow> GetRows()
    {
        return this.rows;
    }

    public IReadOnlyCollection<GridColumn> GetColumns()
    {
        return this.columns;
    }

    public GridCell[,] GetCells()
    {
        // Returns the grid's own array rather than a copy, so writes through it change this grid.
        return this.cells;
    }
}

internal sealed class TableValueConverter
{

    /// <summary>
    /// Unrecognised text falls back to Left; the two right-to-left spellings map to the same
    /// alignments as their plain forms but also flag the load context as right-to-left.
    /// </summary>
    internal static TableAlignment ParseTableAlignment(string d, LoadContext e)
    {
        if (d == StringTable.Get(1247104941))
            return TableAlignment.Left;
        if (d == StringTable.Get(1246911068))
        {
            e.MarkRightToLeft();
            return TableAlignment.Left;
        }
        if (d == StringTable.Get(1247037715))
            return TableAlignment.Center;
        if (d == StringTable.Get(1247259727))
            return TableAlignment.Right;
        if (d == StringTable.Get(1247105901))
        {
            e.MarkRightToLeft();
            return TableAlignment.Right;
        }
        return TableAlignment.Left;
    }

    internal static string FormatTableAlignment(TableAlignment d, bool e, ExportMode3 x)
    {
        // The right-to-left spellings are written only when the caller's flag is set and the
        // export mode is RightToLeft; otherwise the plain form is used, which undoes the parse
        // mapping.
        bool y = e && x == ExportMode3.RightToLeft;
        switch (d)
        {
            case TableAlignment.Left:
                if (!y)
                    return StringTable.Get(1247104941);
                else
                    return StringTable.Get(1246911068);
            case TableAlignment.Center:
                return StringTable.Get(1247037715);
            case TableAlignment.Right:
                if (!y)
                    return StringTable.Get(1247259727);
                else
                    return StringTable.Get(1247105901);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Two different strings both parse to AtLeast, and anything unknown becomes Auto.
    /// </summary>
    internal static HeightRule ParseHeightRule(string d)
    {
        if (d == StringTable.Get(1247159308))
            return HeightRule.Auto;
        if (d == StringTable.Get(1247158356))
            return HeightRule.Exactly;
        if (d == StringTable.Get(1247788272) || d == StringTable.Get(1247739757))
            return HeightRule.AtLeast;
        return HeightRule.Auto;
    }

    /// <summary>
    /// The flag picks which of the two AtLeast strings is written, mirroring the two accepted on
    /// parse.
    /// </summary>
    internal static string FormatHeightRule(HeightRule d, bool e)
    {
        switch (d)
        {
            case HeightRule.Auto:
                return StringTable.Get(1247159308);
            case HeightRule.Exactly:
                return StringTable.Get(1247158356);
            case HeightRule.AtLeast:
                if (!e)
                    return StringTable.Get(1247739757);
                else
                    return StringTable.Get(1247788272);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Any string other than the two merge markers, including null, means the cell is not merged.
    /// </summary>
    internal static CellMerge ParseCellMerge(string d)
    {
        if (d == StringTable.Get(1247802026))
            return CellMerge.Previous;
        if (d == StringTable.Get(1247802040))
            return CellMerge.First;
        return CellMerge.None;
    }

    internal static string FormatCellMerge(CellMerge d)
    {
        switch (d)
        {
            case CellMerge.First:
                return StringTable.Get(1247802040);
            case CellMerge.Previous:
                return StringTable.Get(1247802026);
            default:
                return string.Empty;
        }
    }

    internal static CellVerticalAlignment ParseCellVerticalAlignment(string d)
    {
        if (d == StringTable.Get(1247104922))
            return CellVerticalAlignment.Top;
        // Uses the same table string as the table-level Center alignment.
        if (d == StringTable.Get(1247037715))
            return CellVerticalAlignment.Center;
        if (d == StringTable.Get(1247259707))
            return CellVerticalAlignment.Bottom;
        return CellVerticalAlignment.Top;
    }

    internal static string FormatCellVerticalAlignment(CellVerticalAlignment d)
    {
        switch (d)
        {
            case CellVerticalAlignment.Top:
                return StringTable.Get(1247104922);
            case CellVerticalAlignment.Center:
                return StringTable.Get(1247037715);
            case CellVerticalAlignment.Bottom:
                return StringTable.Get(1247259707);
            default:
                return string.Empty;
        }
    }
}

internal sealed class LayoutBuilder3 : CipherProviderBase
{
    private IDocumentSource source;

    /// <summary>
    /// The cast goes through object, so a value that does not implement IDocumentSource fails here
    /// with an InvalidCastException rather than when BuildLayout runs.
    /// </summary>
    public void SetSource(BitmapData2 d)
    {
        this.source = (IDocumentSource)(object)d;
    }

    /// <summary>
    /// Requires SetSource first. The generated prime feeds both halves of the pair: its reduced
    /// form goes into the ElementKey and the prime itself into the TokenBinding, both sharing the
    /// same context.
    /// </summary>
    public KeyPair3 BuildLayout()
    {
        GenerationContext d = this.source.GetContext();
        BigNumber2 e = PrimeGenerator.GeneratePrime(d, this.source.GetParameters());
        return new KeyPair3(new ElementKey(PrimeGenerator.Reduce(d, e), d), new TokenBinding(e, d));
    }
}

internal sealed class PageFitLayout : ChartLayoutBase
{
    internal PageFitLayout(ChartContext2 d, ChartGroupBase e, ChartContext x, RectangleF y, bool z)
        : base(d, e, x, y, z)
    {
    }

    /// <summary>
    /// Returns a quarter of the height that exceeds 0.42 times the width, else zero. For width 100
    /// and height 62 the ratio 0.62 passes and the gutter is (62 - 42) / 4 = 5.
    /// </summary>
    internal static float ComputeGutter(float d, float e)
    {
        if(e/d > 0.42)
        {
            return (e - 0.42f*d)/4;
        }
        return 0;
    }

    protected override void AdjustForOrientation()
    {
        if (this.IsPictograph())
        {
            this.SetPointWidth(this.GetPlotExtent()/Group.GetMaxPointCount());
            if (!this.IsHorizontal() && this.IsPictograph())
            {
                float d = ComputeGutter(this.plotArea.Width, this.plotArea.Height);
                // Top and bottom move by the same gutter, so the plot shifts down without changing
                // its height.
                this.plotBottom = this.plotBottom + d;
                this.plotTop = this.plotTop + d;
            }
        }
        else
        {
            this.pointGap = 0;
            // Non-pictograph charts drop the gap between points and split the available length
            // evenly across the pages.
            this.barHeight = this.GetAvailableLength()/this.GetPageCount();
        }
    }

    protected override void ArrangeContent()
    {
        base.ArrangeContent();
        if (!this.IsPictograph())
        {
            // Total span of all bars, capped at three quarters of the plot extent. With extent 400
            // the cap is 300: a span of 360 is cut to 300 and bar height recomputed, while a span
            // of 240 is kept and the plot shifted by (400 - 320) / 2 = 40.
            float difference = this.barHeight * this.GetPageCount();
            if (difference > this.GetPlotExtent() * 3 / 4)
            {
                var limitedHeight = this.GetPlotExtent() * 3 / 4;
                this.barHeight = limitedHeight / this.GetPageCount();
                // With the axis on the right the larger of the current top and the centred top is
                // kept, otherwise the smaller; the bottom is then set symmetrically from the
                // bounds height.
                this.plotTop = this.axis.GetPosition() == Mode.Right ? Math.Max(this.plotTop, (this.GetBounds().Height - limitedHeight)/2) : Math.Min(this.plotTop, (this.GetBounds().Height - limitedHeight)/2);
                this.plotBottom = this.GetBounds().Height - this.plotTop;
            }
            else
            {
                float additionalOffset = (this.GetPlotExtent() - difference * 4 / 3)/2;
                // Left and right move by the same offset, so the plot width is unchanged.
                this.plotLeft += additionalOffset;
                this.plotRight += additionalOffset;
            }
        }
    }

    protected override void ResetState()
    {
        
    }

    protected override int GetRotation()
    {
        if (!this.IsPictograph())
        {
            // Non-pictograph charts are drawn rotated by 90.
            return 90;
        }
        return base.GetRotation();
    }

    protected override int GetPageCount()
    {
        // One fewer than the number of series, so a single series gives zero pages.
        return Group.GetSeries2().GetCount() - 1;
    }

    protected override bool ShouldWrapLines()
    {
        return true;
    }

    private bool IsPictograph()
    {
        return Group.GetChartKind() == ChartTypeCode.Pictograph;
    }
}

internal static class RunDirectionWriter
{
    /// <summary>
    /// Inserts a leading mark chosen from the field text and a switch value, then records the
    /// builder once per token the reader advances over, then inserts a closing mark. The reader is
    /// reset after the text and switch are read so the loop starts from the beginning.
    /// </summary>
    internal static void AppendDirectionalRun(DocumentBuilder3 d, ChangeRecorder e)
    {
        TokenReader3 f = d.GetTokenReader();

        Run nbspRun;

        string text = f.ReadText();
        string charAsString = f.GetSwitchValue(StringTable.Get(1247079212));

        char nbsp = DirectionalChars.GetMark(text, charAsString);

        nbspRun = new Run(d.GetDocument(), nbsp.ToString(), new PropertyBag4());
        d.InsertNode(nbspRun);

        f.Reset();

        while (f.Advance(text))
            e.Record(d);

        // U+202C is Unicode's pop directional formatting character, which ends a directional
        // embedding or override.
        nbspRun = new Run(d.GetDocument(), '\x202C'.ToString(), new PropertyBag4());
        d.InsertNode(nbspRun);
    }
}

internal sealed class FlagState
{
    internal TokenKind3 Target;
    internal int flags;
    internal int StartIndex;
    internal int EndIndex;
    internal int Depth;

    public FlagState()
    {
    }

    /// <summary>
    /// Tests mask 0x20; the two checks below test 0x40 and 0x80, and each bit is independent of the
    /// others.
    /// </summary>
    internal bool IsBit32Set()
    {
        return (this.flags & 0x20) != 0;
    }

    internal bool IsBit64Set()
    {
        return (this.flags & 0x40) != 0;
    }

    internal bool IsBit128Set()
    {
        return (this.flags & 0x80) != 0;
    }
}

[Serializable]
internal class ArchiveException : IOException
{
    public ArchiveException()
    {
    }

    public ArchiveException(string d)
        : base(d)
    {
    }

    public ArchiveException(string d, Exception e)
        : base(d, e)
    {
    }

    /// <summary>
    /// Needed for the Serializable attribute so instances can be rebuilt from serialization data.
    /// </summary>
    protected ArchiveException(global::System.Runtime.Serialization.SerializationInfo d, global::System.Runtime.Serialization.StreamingContext e)
    : base(d, e)
    {
    }
}

internal sealed class OrderedItemList
{
    private readonly List<FormattedValue> items;
    private FilterKind owner;
    private RunOptions mode;

    public OrderedItemList(IEnumerable<FormattedValue> d, RunOptions e = RunOptions.Vertical)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246911853));
        }

        // OrderBy is a stable sort, so items with equal order keep their input order; ToList makes
        // a private copy, so the list is never null after construction.
        this.items = d.OrderBy(k => k.GetOrder()).ToList();
        this.SetMode(e);
    }

    public List<FormattedValue> GetItems()
    {
        return this.items;
    }

    public FilterKind GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(FilterKind d)
    {
        this.owner = d;
    }

    public RunOptions GetMode()
    {
        return this.mode;
    }

    public void SetMode(RunOptions d)
    {
        this.mode = d;
    }

    public IEnumerable<int> GetDistinctKeys()
    {
        var d = this.GetItems();
        // Keys are de-duplicated and returned ascending, so keys 3, 1, 3 yield 1, 3.
        return (d == null ? null : d.Select(k => k.GetKey()).Distinct().OrderBy(k => k).AsEnumerable()) ?? Enumerable.Empty<int>();
    }

    public bool AllItemsValid()
    {
        // All returns true for an empty list, so an empty list counts as valid.
        return this.GetItems() == null || this.GetItems().All(k => k.IsValid());
    }

    public int GetCount()
    {
        return this.GetItems().Count;
    }

    public int CountWhere(Func<FormattedValue, bool> d)
    {
        return this.GetItems().Count(d);
    }

    /// <summary>
    /// Appends at the end without re-sorting, so the order-key sort holds only for items given to
    /// the constructor.
    /// </summary>
    public void AddItem(FormattedValue d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246911834));
        }

        this.GetItems().Add(d);
    }
}
