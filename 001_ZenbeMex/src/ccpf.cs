/*
 * Groups unrelated internal helpers that share no state with one another. A formula evaluator base
 * wraps results into named rule entries and can swap in a fallback result. A chart series renderer
 * builds legend entries and draws drop lines and high-low lines from synthetic low and high series
 * that it builds on first use. A section writer emits page-setup properties as sprm records in a
 * fixed order. A 64-bit block cipher, a lock-guarded cache of input-method states, a paragraph
 * node with deep cloning and an encryptor over a block engine complete the set, each used through
 * its own constructor and methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

using ZenbeMex.Drawing.Charts;
using ZenbeMex.Saving;
using ZenbeMex.XAttr;

/// <summary>
/// Subclasses supply the two abstract Evaluate overloads. The base class handles the
/// single-decoration special cases, tags every produced RuleEntry with the dmeg() name and
/// substitutes the fallback result when Calculate asks for it.
/// </summary>
internal abstract class FormulaEvaluatorBase : ContentSink
{
    /// <summary>
    /// Set once by the constructor and may be null. When it is null, CreateFallbackResult returns
    /// null and Calculate(MergeResult, ...) never substitutes it.
    /// </summary>
    private readonly MergeResult fallbackResult;

    internal abstract PropertyValue Evaluate(DecorationSet decorations, int index, bool flag, bool flag2, out int count);
    protected abstract MergeResult Evaluate(DecorationSet decorations, bool flag);
    protected FormulaEvaluatorBase(string text, bool flag, MergeResult fallback) : base(text, flag)
    {
        this.fallbackResult = fallback;
    }
    /// <summary>
    /// Returns null rather than an empty entry when no fallback was supplied, so callers must check
    /// the result.
    /// </summary>
    internal PropertyValue CreateFallbackResult(bool flag)
    {
        if (fallbackResult == null)
        {
            return null;
        }
        return new RuleEntry(dmeg(), fallbackResult, flag);
    }
    /// <summary>
    /// Ignores fallbackResult and always builds the entry from TextSymbol005; subclasses may
    /// override this.
    /// </summary>
    internal virtual PropertyValue CreateDefaultResult(bool flag)
    {
        return new RuleEntry(dmeg(), new MergeResult((Value2)Value2.TextSymbol005), flag);
    }
    /// <summary>
    /// A null from CreateResult passes straight through as null, so callers get no bag instead of
    /// an empty bag.
    /// </summary>
    internal override PropertyBag2 Calculate(DecorationSet decorations, bool flag, bool flag2)
    {
        PropertyValue value = this.CreateResult(decorations, flag, flag2);
        if (value == null)
        {
            return null;
        }
        return new PropertyBag2(value);
    }
    internal override MergeResult Calculate(MergeResult result, ConnectorGeometry geometry)
    {
        // Substitution happens only when cssb() is positive, cssh() holds and a fallback exists;
        // the chosen value then still goes through the virtual Evaluate.
        if (result.cssb() > 0 && result.cssh() && this.fallbackResult != null)
        {
            result = this.fallbackResult;
        }
        return this.Evaluate(result, geometry);
    }
    protected virtual MergeResult Evaluate(MergeResult result, ConnectorGeometry geometry)
    {
        return ApplyPrecision(result, geometry);
    }
    /// <summary>
    /// Converts only a result with exactly one item whose kind is Length and whose CssLength
    /// reports bavr(). That length is scaled with the geometry's start point and length and
    /// returned as a new point-unit length; every other result is returned unchanged.
    /// </summary>
    protected static MergeResult ApplyPrecision(MergeResult result, ConnectorGeometry geometry)
    {
        if (result.cssb() == 1 && result.cssi().GetKind() == ValueKind4.Length)
        {
            CssLength length = (CssLength)result.cssi();
            if (length.bavr())
            {
                double num = BorderHelper2.ScaleWidth((Value2)length, geometry.GetStartPoint(), geometry.GetLength());
                // If MathUtil.adye matches the scaled width against double.MinValue, the
                // conversion is skipped and the original result is returned.
                if (!MathUtil.adye(num, double.MinValue))
                {
                    return new MergeResult((Value2)new CssLength(num, LengthUnit.Point));
                }
            }
        }
        return result;
    }
    /// <summary>
    /// The two single-decoration symbol checks run first, so a subclass Evaluate never receives a
    /// lone TextSymbol005 or TextSymbol006 decoration. flag2 only reaches Evaluate, while flag only
    /// reaches the RuleEntry.
    /// </summary>
    protected PropertyValue CreateResult(DecorationSet decorations, bool flag, bool flag2)
    {
        MergeResult result;
        if (decorations.dkzk() == 1 && decorations[0].MatchesValue((Value2)Value2.TextSymbol005))
        {
            result = new MergeResult((Value2)Value2.TextSymbol005);
        }
        else if (decorations.dkzk() == 1 && decorations[0].MatchesValue(Value2.TextSymbol006))
        {
            result = new MergeResult(Value2.TextSymbol006);
        }
        else
        {
            result = this.Evaluate(decorations, flag2);
        }
        // A subclass Evaluate may return null, which makes the whole result null instead of
        // wrapping a null value.
        if (result == null)
        {
            return null;
        }
        return new RuleEntry(dmeg(), result, flag);
    }

    /// <summary>
    /// Returns the same name that every RuleEntry built by this class carries.
    /// </summary>
    internal string GetName()
    {
        return dmeg();
    }

    [SpecialName]
    internal override MergeResult Fallback()
    {
        return fallbackResult;
    }
}

internal abstract class PathRenderer
{
    protected PathRenderer()
    {
    }

    public abstract void RenderAt(IRecordStream stream, int index);
    public abstract GroupShape4 RenderPath(PointF[] points, ColorValue[] colors);
    /// <summary>
    /// Each call builds a new renderer, one per supported kv value; any other value throws
    /// InvalidOperationException.
    /// </summary>
    public static PathRenderer Create(kv kind)
    {
        switch (kind)
        {
        case kv.Linear:
            return new fjc();
        case kv.Radial:
            return new toj();
        case kv.Rectangular:
            return new xbn();
        default:
            throw new InvalidOperationException(StringTable.cgza(1247098266));
        }
    }
}

/// <summary>
/// Accepts exactly two arguments, both of which must be of Boolean kind according to MinArgs,
/// MaxArgs and IsValidType.
/// </summary>
internal sealed class LogicalOrFunction : FunctionBase
{
    public LogicalOrFunction()
    {
    }

    protected override FieldValueBase Compute(NodeList3 args)
    {
        // The C# || operator short-circuits, so args[1].GetBoolean() is not called when the first
        // argument is true.
        return new BoolResult(args[0].GetBoolean() || args[1].GetBoolean());
    }

    [SpecialName]
    protected override int MinArgs()
    {
        return 2;
    }

    [SpecialName]
    protected override int MaxArgs()
    {
        return 2;
    }

    protected override bool IsValidType(ArgKind kind)
    {
        return kind == ArgKind.Boolean;
    }
}

/// <summary>
/// Holds two parallel arrays by reference. The getters return the same instances, so changes made
/// by callers are visible to every holder of the table.
/// </summary>
internal sealed class CodeTable
{
    private readonly int[] codeWords;
    private readonly byte[] lengths;

    public CodeTable(int[] nums, byte[] bytes)
    {
        // Rejects nums when eoqx reports it or when it holds 32768 or more entries, so the
        // accepted counts go up to 32767.
        if (BigEndianWriter.eoqx<int>(nums) || nums.Length >= 32768)
        {
            throw new ArgumentException(StringTable.cgza(1246208720), StringTable.cgza(1246209574));
        }
        // A null lengths array is replaced by the shared BigEndianWriter.eoqp array instead of a
        // new one; arrays of more than 255 bytes are rejected.
        if (bytes == null)
        {
            bytes = BigEndianWriter.eoqp;
        }
        else if (bytes.Length > 255)
        {
            throw new ArgumentException(StringTable.cgza(1246209555), StringTable.cgza(1246209525));
        }
        this.codeWords = nums;
        this.lengths = bytes;
    }

    public int[] GetCodeWords()
    {
        return codeWords;
    }

    public byte[] GetLengths()
    {
        return lengths;
    }
}

/// <summary>
/// Both writers are created once in the constructor with the same bounds and a back-reference to
/// this pair, and they stay fixed for the pair's lifetime.
/// </summary>
internal sealed class FormatterPair
{
    private readonly Orientation3 firstWriter;
    private readonly Orientation3 secondWriter;

    internal FormatterPair(IFrameBounds bounds)
    {
        this.firstWriter = new bur(bounds, this);
        this.secondWriter = new puj(bounds, this);
    }

    internal Orientation3 GetFirstWriter()
    {
        return firstWriter;
    }

    internal Orientation3 GetSecondWriter()
    {
        return secondWriter;
    }
}

internal sealed class HtmlNodeList : LinkIndex<but>
{
    internal HtmlNodeList(HtmlSaveOptions htmlSaveOptions) : base(htmlSaveOptions)
    {
    }

    /// <summary>
    /// Called by the LinkIndex base, which decides when entries are made; each call returns a new
    /// instance for the given number.
    /// </summary>
    protected override but CreateEntry(int num)
    {
        return new but(num);
    }
}

internal struct DoublePoint
{
    /// <summary>
    /// Both coordinates are hidden from the debugger's variable view.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double Y;

    public DoublePoint(double num = 0d, double num2 = 0d)
    {
        X = num;
        Y = num2;
    }

    public DoublePoint(DoublePoint point)
    {
        X = point.X;
        Y = point.Y;
    }

    /// <summary>
    /// Copies the egfs and egft fields of the other point type into X and Y.
    /// </summary>
    public DoublePoint(DoublePoint2 point)
    {
        X = point.egfs;
        Y = point.egft;
    }
}

/// <summary>
/// Works on 8-byte blocks using a key table of 2*(rounds+1) words. Initialize must be called before
/// ProcessBlock, because keyTable and the direction flag are only set there; the default is 12
/// rounds.
/// </summary>
internal sealed class TeaCipher : IStreamDecoder
{
    /// <summary>
    /// MagicP seeds keyTable[0], and each later entry adds MagicQ to the one before it, with int
    /// arithmetic wrapping on overflow.
    /// </summary>
    private const int MagicQ = -1640531527;
    private const int MagicP = -1209970333;
    private int rounds;
    private int[] keyTable;
    private bool forEncryption;
    public TeaCipher()
    {
        rounds = 12;
    }

    [SpecialName]
    public string AlgorithmName()
    {
        return StringTable.cgza(1246166291);
    }

    public int Size()
    {
        return 8;
    }

    public void Initialize(bool flag, ICipherParameters2 parameters)
    {
        LengthLimitedBytes limitedBytes = parameters as LengthLimitedBytes;
        if (limitedBytes != null)
        {
            // The round count is read before SetKey runs, because SetKey sizes the key table from
            // rounds. KeyMaterial6 keys keep whatever round count is current.
            this.rounds = limitedBytes.Tag();
            SetKey(limitedBytes.eiav());
        }
        else
        {
            KeyMaterial6 keyMaterial = parameters as KeyMaterial6;
            if (keyMaterial != null)
            {
                SetKey(keyMaterial.eiav());
            }
            else
            {
                // Any other parameter type throws with its type name; forEncryption is then left
                // unchanged.
                throw new ArgumentException(StringTable.cgza(1246166286) + StringUtil.GetTypeName(parameters));
            }
        }
        this.forEncryption = flag;
    }

    /// <summary>
    /// Reads 8 bytes at bytes[num] and writes 8 bytes at bytes2[num2]; the direction comes from the
    /// last Initialize call, and the return value is always 8.
    /// </summary>
    public int ProcessBlock(byte[] bytes, int num, byte[] bytes2, int num2)
    {
        int result;
        if (!forEncryption)
        {
            result = DecryptBlock(bytes, num, bytes2, num2);
        }
        else
        {
            result = EncryptBlock(bytes, num, bytes2, num2);
        }
        return result;
    }

    private void SetKey(byte[] bytes)
    {
        // Packs the key little-endian into 32-bit words: byte i is added to word i/4 shifted by
        // 8*(i%4). For example, the bytes 01 02 03 04 05 give two words, 0x04030201 and
        // 0x00000005. An empty key gives a zero-length array, so the first mixing step throws
        // IndexOutOfRangeException.
        int[] array = new int[(bytes.Length + 3) / 4];
        for (int i = 0; i != bytes.Length; i++)
        {
            array[i / 4] += (bytes[i] & 255) << 8 * (i % 4);
        }
        // With the default 12 rounds the table has 26 words, exactly the indices 0 to 25 that the
        // encrypt and decrypt loops read.
        this.keyTable = new int[2 * (rounds + 1)];
        this.keyTable[0] = MagicP;
        for (int i = 1; i < this.keyTable.Length; i++)
        {
            this.keyTable[i] = this.keyTable[i - 1] + MagicQ;
        }
        // The mixing runs three times the longer of the two arrays. A 16-byte key (4 words)
        // against 26 table words gives 78 steps, so every word of both arrays is revisited several
        // times.
        int num;
        if (array.Length > this.keyTable.Length)
        {
            num = 3 * array.Length;
        }
        else
        {
            num = 3 * this.keyTable.Length;
        }
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        // num2 and num3 carry the last table word and the last key word between steps. Each table
        // word is rotated by 3 after adding both of them, and each key word is rotated by their
        // sum, so every step depends on all earlier ones.
        for (int j = 0; j < num; j++)
        {
            this.keyTable[num4] = BitOperations.RotateLeft(this.keyTable[num4] + num2 + num3, 3);
            num2 = this.keyTable[num4];
            array[num5] = BitOperations.RotateLeft(array[num5] + num2 + num3, num2 + num3);
            num3 = array[num5];
            num4 = (num4 + 1) % this.keyTable.Length;
            num5 = (num5 + 1) % array.Length;
        }
    }

    private int EncryptBlock(byte[] bytes, int num, byte[] bytes2, int num2)
    {
        // Both input words are whitened with the first two table entries before the rounds start.
        int num3 = (int)ByteWordConverter.bxnm(bytes, num) + this.keyTable[0];
        int num4 = (int)ByteWordConverter.bxnm(bytes, num + 4) + this.keyTable[1];
        for (int i = 1; i <= rounds; i++)
        {
            // Round i uses table entries 2i and 2i+1, and each rotation amount comes from the
            // other half, so the rotations depend on the data.
            num3 = BitOperations.RotateLeft(num3 ^ num4, num4) + this.keyTable[2 * i];
            num4 = BitOperations.RotateLeft(num4 ^ num3, num3) + this.keyTable[2 * i + 1];
        }
        ByteWordConverter.bxni((uint)num3, bytes2, num2);
        ByteWordConverter.bxni((uint)num4, bytes2, num2 + 4);
        return 8;
    }

    /// <summary>
    /// Reverses EncryptBlock exactly. Rounds run from last to first, and within each round num4 is
    /// undone before num3, mirroring the order in which they were set. The whitening is removed
    /// only at the end.
    /// </summary>
    private int DecryptBlock(byte[] bytes, int num, byte[] bytes2, int num2)
    {
        int num3 = (int)ByteWordConverter.bxnm(bytes, num);
        int num4 = (int)ByteWordConverter.bxnm(bytes, num + 4);
        for (int i = rounds; i >= 1; i--)
        {
            // Each half-step is inverted in reverse order: subtract the table entry, rotate right
            // by the other half, then XOR with it.
            num4 = BitOperations.RotateRight(num4 - this.keyTable[2 * i + 1], num3) ^ num3;
            num3 = BitOperations.RotateRight(num3 - this.keyTable[2 * i], num4) ^ num4;
        }
        ByteWordConverter.bxni((uint)(num3 - this.keyTable[0]), bytes2, num2);
        ByteWordConverter.bxni((uint)(num4 - this.keyTable[1]), bytes2, num2 + 4);
        return 8;
    }
}

/// <summary>
/// Subclasses draw the series in RenderSeries. The base class builds legend entries, draws drop
/// lines and high-low lines, and collects data-label layouts for FinishRender.
/// </summary>
internal abstract class ChartSeriesRenderer
{
    /// <summary>
    /// lowSeries and highSeries are synthetic series built on first access by BuildLowHighSeries;
    /// they hold per-index extremes across all series of the group.
    /// </summary>
    private ChartSeries lowSeries;
    private ChartSeries highSeries;
    [xzi]
    private readonly ChartGroupBase chartGroup;
    private ChartHost chartHost;
    private sxi labelHelper;
    protected abstract void RenderSeries(ChartScale scale, ChartContext context);
    /// <summary>
    /// Filled through AddSubRenderer and processed only by FinishRender.
    /// </summary>
    protected List<DataLabelLayout> SubRenderers = new List<DataLabelLayout>();
    protected ChartSeriesRenderer(ChartGroupBase group)
    {
        this.chartGroup = group;
    }

    internal void RenderChart(ChartScale scale, ChartContext context)
    {
        // chartHost is created before RenderSeries so that subclasses can read it through
        // GetRenderContext while drawing.
        this.chartHost = new ChartHost(context, chartGroup, scale.cdsg());
        // The subclass drawing runs between this bmek call and the bmej() call after it, so those
        // two calls must stay around RenderSeries.
        context.bmek(context.bmej(ChartElementKind.Other));
        RenderSeries(scale, context);
        context.bmej();
    }

    internal void RenderData(LegendInfo legend, ChartContext context)
    {
        // When dsqb() is true, entries come from the categories of the first series instead of
        // from the series themselves.
        if (legend.dsqb())
        {
            RenderSingleSeries(legend, context);
            return;
        }
        RenderAllSeries(legend, context);
    }

    internal void WriteSeriesData(LegendInfo legend, ChartContext context)
    {
        TrendLineRenderer.RenderSeries(chartGroup, legend, context);
    }

    /// <summary>
    /// Every leader line is drawn before any layout is applied, because the two separate loops
    /// finish the first pass over all layouts before the second starts.
    /// </summary>
    internal void FinishRender()
    {
        foreach (DataLabelLayout current in SubRenderers)
        {
            current.RenderLeaderLine();
        }
        foreach (DataLabelLayout current2 in SubRenderers)
        {
            current2.ApplyLayout();
        }
    }

    /// <summary>
    /// Uses only series 0; one entry per category is built with index i, and the names come from
    /// GetCategoryNames so they align by position.
    /// </summary>
    protected virtual void RenderSingleSeries(LegendInfo legend, ChartContext context)
    {
        ChartSeries series = chartGroup.GetSeries2()[0];
        string[] names = GetCategoryNames(series);
        for (int i = 0; i < names.Length; i++)
        {
            this.RenderPoint(legend, context, series.fedl(), series.fedn(i), names[i]);
        }
    }

    protected virtual void RenderAllSeries(LegendInfo legend, ChartContext context)
    {
        // A vertical legend lists the series in reverse order with no group; otherwise they are
        // listed in order with chartGroup passed along. In both cases only series whose feeh() is
        // true get an entry.
        if (this.IsLegendVertical(legend.dspz()))
        {
            for (int i = chartGroup.GetSeries2().buot() - 1; i >= 0; i--)
            {
                ChartSeries series = chartGroup.GetSeries2()[i];
                if (series.feeh())
                {
                    this.RenderPoint(legend, context, series.fedl(), series.fedj(), series.Name);
                }
            }
            return;
        }
        foreach (ChartSeries series in chartGroup.GetSeries2())
        {
            if (series.feeh())
            {
                this.RenderPointWithModel(legend, context, series.fedl(), series.fedj(), series.Name, chartGroup);
            }
        }
    }

    protected void RenderPoint(LegendInfo legend, ChartContext context, int index, ChartDataPoint dataPoint, string name)
    {
        this.RenderPointWithModel(legend, context, index, dataPoint, name, null);
    }

    protected void RenderPointWithModel(LegendInfo legend, ChartContext context, int index, ChartDataPoint dataPoint, string name, ChartGroupBase group)
    {
        BorderStyle3 descriptor = CreatePointDescriptor(index, dataPoint, legend, context);
        legend.dspn(descriptor, name, group);
    }

    /// <summary>
    /// The default descriptor comes from ChartShapeLayout.LayoutRectangle; subclasses may override
    /// it.
    /// </summary>
    protected virtual BorderStyle3 CreatePointDescriptor(int index, ChartDataPoint dataPoint, LegendInfo legend, ChartContext context)
    {
        return ChartShapeLayout.LayoutRectangle(index, dataPoint, legend.dspw(), legend.dsqd(), context);
    }

    protected void DrawHorizontalLines(PointF[] points, PointF basePoint, ChartContext context, GroupShape4 group)
    {
        // Only Area3D and Line3D groups draw these lines. Each point gets a line straight to
        // basePoint.Y at its own X, formatted from the DropLines property.
        if (chartGroup.GetChartKind() != ChartTypeCode.Area3D && chartGroup.GetChartKind() != ChartTypeCode.Line3D)
        {
            return;
        }
        ChartFrame frame = (ChartFrame)chartGroup.GetPropertyBag().afjo(PropertyKey.DropLines);
        foreach (PointF point in points)
        {
            PointF end = new PointF(point.X, basePoint.Y);
            DrawLine(point, end, frame, context, group);
        }
    }

    protected void RenderDropLines(ChartScale scale, ChartContext context)
    {
        // Drop lines apply only to Area, Line and Stock groups; RenderHiLowLines below accepts
        // only Line and Stock.
        if (chartGroup.GetChartKind() != ChartTypeCode.Area && chartGroup.GetChartKind() != ChartTypeCode.Line && chartGroup.GetChartKind() != ChartTypeCode.Stock)
        {
            return;
        }
        this.RenderLines(scale, context, true);
    }

    protected void RenderHiLowLines(ChartScale scale, ChartContext context)
    {
        if (chartGroup.GetChartKind() != ChartTypeCode.Line && chartGroup.GetChartKind() != ChartTypeCode.Stock)
        {
            return;
        }
        this.RenderLines(scale, context, false);
    }

    /// <summary>
    /// Reads the category and low value from GetLowSeries and the high value from GetHighSeries,
    /// which builds both synthetic series on first use. Points where any of the three fails
    /// DataPoint.aamj are skipped.
    /// </summary>
    private void RenderLines(ChartScale scale, ChartContext context, bool dropLines)
    {
        PointF origin = scale.apqa();
        ChartFrame frame = dropLines
            ? (ChartFrame)chartGroup.GetPropertyBag().afjo(PropertyKey.DropLines)
            : (ChartFrame)chartGroup.GetPropertyBag().afjo(PropertyKey.HiLowLines);
        for (int i = 0; i < chartGroup.GetMaxPointCount(); i++)
        {
            DataPoint category = GetLowSeries().fedw().cfli(i);
            DataPoint firstValue = GetLowSeries().fedx().cfli(i);
            DataPoint secondValue = GetHighSeries().fedx().cfli(i);
            if (!DataPoint.aamj(category) && !DataPoint.aamj(firstValue) && !DataPoint.aamj(secondValue))
            {
                PointF firstPoint = scale.appy(category.aamt(), firstValue.aamt());
                PointF secondPoint = scale.appy(category.aamt(), secondValue.aamt());
                GroupShape4 group;
                // For drop lines both points share the category's X, so both lines end at the same
                // foot on origin.Y; high-low lines join the low and high points directly.
                if (dropLines)
                {
                    group = context.bmej(ChartElementKind.DropLines);
                    PointF basePoint = new PointF(firstPoint.X, origin.Y);
                    DrawLine(firstPoint, basePoint, frame, context, group);
                    DrawLine(secondPoint, basePoint, frame, context, group);
                }
                else
                {
                    group = context.bmej(ChartElementKind.HiLowLines);
                    DrawLine(firstPoint, secondPoint, frame, context, group);
                }
            }
        }
    }

    private static void DrawLine(PointF start, PointF end, ChartFrame frame, ChartContext context, GroupShape4 group)
    {
        // The stroke uses the frame's formatting with the color from context.bmem().dcdg(); the
        // line is then appended to the given group.
        DrawingShape line = DrawingShape.ciot(start, end);
        line.SetStroke(ChartRenderHelper.BuildSegment(frame, (ColorFormat)context.bmem().dcdg(), 0));
        group.bwow((LayoutNode2)line);
    }

    internal static string[] GetCategoryNames(ChartSeries series)
    {
        // The array is sized from fedn(), and a missing category point becomes an empty string, so
        // the indices stay aligned with the data points.
        string[] array = new string[series.fedn()];
        for (int i = 0; i < series.fedn(); i++)
        {
            DataPoint point = series.fedw().cfli(i);
            array[i] = ((point != null) ? point.aamr() : string.Empty);
        }
        return array;
    }

    internal void AddSubRenderer(DataLabelLayout layout)
    {
        // Null layouts are dropped, which lets AddSubRenderers take arrays containing nulls.
        if (layout == null)
        {
            return;
        }
        SubRenderers.Add(layout);
    }

    internal void AddSubRenderers(DataLabelLayout[] layouts)
    {
        foreach (DataLabelLayout layout in layouts)
        {
            this.AddSubRenderer(layout);
        }
    }

    /// <summary>
    /// Created once per renderer on first request and reused afterwards.
    /// </summary>
    protected sxi GetLabelHelper()
    {
        if (labelHelper == null)
        {
            labelHelper = new sxi(chartGroup);
        }
        return labelHelper;
    }

    /// <summary>
    /// Both synthetic series start as copies of series 0's category and value collections. Every
    /// point of every series is then folded in: valid categories are added to both, and valid
    /// values update the extremes at their index.
    /// </summary>
    private void BuildLowHighSeries()
    {
        ChartSeries series = chartGroup.GetSeries2()[0];
        lowSeries = new ChartSeries(chartGroup);
        lowSeries.fedw().cfli(new NodeCollection2(series.fedw().cflm()));
        lowSeries.fedx().cfli(new NodeCollection2(series.fedx().cflm()));
        highSeries = new ChartSeries(chartGroup);
        highSeries.fedw().cfli(new NodeCollection2(series.fedw().cflm()));
        highSeries.fedx().cfli(new NodeCollection2(series.fedx().cflm()));
        foreach (ChartSeries series2 in chartGroup.GetSeries2())
        {
            for (int i = 0; i < chartGroup.GetMaxPointCount(); i++)
            {
                DataPoint category = series2.fedw().cfli(i);
                this.AddCategory(category);
                DataPoint value = series2.fedx().cfli(i);
                if (!DataPoint.aamj(value))
                {
                    this.UpdateRange(value, i);
                }
            }
        }
    }

    private void AddCategory(DataPoint point)
    {
        if (DataPoint.aamj(point))
        {
            return;
        }
        lowSeries.fedw().cflj().desa(point);
        highSeries.fedw().cflj().desa(point);
    }

    /// <summary>
    /// A point goes to the high series when the current high entry at that index is missing or
    /// smaller, and to the low series when the current low entry is missing or larger. For example,
    /// with both at 5, a value of 9 goes only to the high series.
    /// </summary>
    private void UpdateRange(DataPoint point, int index)
    {
        DataPoint highValue = highSeries.fedx().cfli(index);
        if (DataPoint.aamj(highValue) || highValue.aamt() < point.aamt())
        {
            highSeries.fedx().cflj().desa(point);
        }
        DataPoint lowValue = lowSeries.fedx().cfli(index);
        if (DataPoint.aamj(lowValue) || lowValue.aamt() > point.aamt())
        {
            lowSeries.fedx().cflj().desa(point);
        }
    }

    /// <summary>
    /// Either accessor builds both series together, so the first call of either one pays for the
    /// full build.
    /// </summary>
    protected virtual ChartSeries GetLowSeries()
    {
        if (lowSeries == null)
        {
            BuildLowHighSeries();
        }
        return lowSeries;
    }

    protected virtual ChartSeries GetHighSeries()
    {
        if (highSeries == null)
        {
            BuildLowHighSeries();
        }
        return highSeries;
    }

    protected bool IsLegendVertical(LegendPosition legendPosition)
    {
        // Left, Right and TopRight count as side positions; a group without axes always yields
        // false.
        bool flag = legendPosition == LegendPosition.Left || legendPosition == LegendPosition.Right || legendPosition == LegendPosition.TopRight;
        if (chartGroup.HasAxes())
        {
            ChartAxis axis = ((ChartWorkbookContext)(object)chartGroup).boje();
            // Vertical when the axis reports fdov(), is not reversed and the group is neither
            // stacked nor percent, or when fdov() is false, the group is stacked or percent and
            // the legend sits at a side. For example, stacked with fdov() false gives true at Left
            // and false at Bottom.
            bool flag2 = axis.fdov() && !axis.ReverseOrder && !chartGroup.IsStackedOrPercent();
            bool flag3 = (!axis.fdov() && chartGroup.IsStackedOrPercent()) & flag;
            return flag2 | flag3;
        }
        return false;
    }

    protected ChartHost GetRenderContext()
    {
        return chartHost;
    }
}

/// <summary>
/// Populate writes section properties in a fixed order; each eouX call pairs a sprm code with a
/// property id read from eotq.
/// </summary>
internal sealed class SectionWriter : SprmWriterBase
{
    internal SectionWriter(RenderContext context) : base(context)
    {
    }

    internal jcz CreateWriter(PageSetup2 pageSetup)
    {
        return new jcz(this.eoua((PropertyCollection)pageSetup));
    }

    protected override void Populate()
    {
        PageSetup2 pageSetup = (PageSetup2)(object)eotq;
        if (pageSetup.GetOddAndEvenPages() && !pageSetup.bedl(2200))
        {
            pageSetup.SetColumns((int)PageSetup2.GetDefaultSetting(2200));
        }
        eouc(gck.SBkc, 2030);
        eouc(gck.SNfcPgn, 2010);
        eouc(gck.ScnsPgn, 2020);
        this.eoua(gck.SFTitlePage, 2040);
        this.eoua(gck.SFPgnRestart, 2050);
        this.eoua(gck.SLBetween, 2060);
        eoud(gck.SDmBinFirst, 2070);
        eoud(gck.SDmBinOther, 2080);
        eoud(gck.SDmPaperReq, 2090);
        eoub(gck.SFEndnote, 2100);
        eouc(gck.SLnc, 2110);
        eoud(gck.SNLnnMod, 2120);
        eoui(gck.SBrcTop80, 2130);
        eoui(gck.SBrcLeft80, 2140);
        eoui(gck.SBrcBottom80, 2150);
        eoui(gck.SBrcRight80, 2160);
        eoud(gck.SDyaLinePitch, 2170);
        // The stored value is written minus one, and only when id 2180 is present; a stored 1
        // becomes 0.
        if (eotq.bedm(2180))
        {
            eotr.dkev(gck.SLnnMin, (int)eotq.eeky(2180) - 1);
        }
        eouc(gck.SHeadingPgn, 2190);
        eoud(gck.SPgnStart97, 2200);
        eouc(gck.SBOrientation, 2210);
        WritePageBorderProps();
        // Property ids 2130 to 2160 are written a second time here under the SBrc codes, after the
        // SBrc*80 records written earlier.
        eouj(gck.SBrcTop, 2130);
        eouj(gck.SBrcLeft, 2140);
        eouj(gck.SBrcBottom, 2150);
        eouj(gck.SBrcRight, 2160);
        eouf(gck.SRsid, 2250);
        eoud(gck.SXaPage, 2260);
        eoud(gck.SYaPage, 2270);
        eoud(gck.SDxaLeft, 2280);
        eoud(gck.SDxaRight, 2290);
        eoud(gck.SDyaTop, 2300);
        eoud(gck.SDyaBottom, 2310);
        eoud(gck.SDzaGutter, 2312);
        eoue(gck.SDyaHdrTop, 2320);
        eoue(gck.SDyaHdrBottom, 2330);
        eouc(gck.SVjc, 2340);
        WriteColumns();
        this.eoua(gck.SFProtected, 2390);
        eoue(gck.SDxaLnn, 2400);
        this.eoua(gck.SFRTLGutter, 2410);
        eouf(gck.SDxtCharSpace, 2420);
        eoud(gck.SClm, 2430);
        eoud(gck.STextFlow, 2440);
        this.eoua(gck.SFBiDi, 2450);
        eouc(gck.SFpc, 2500);
        eouc(gck.SRncFtn, 2510);
        eouc(gck.SRncEdn, 2610);
        eoud(gck.SNFtn, 2520);
        eoud(gck.SNfcFtnRef, 2530);
        eoud(gck.SNEdn, 2620);
        eoud(gck.SNfcEdnRef, 2630);
        // The last pair passes gck.SWall in the position where the other calls pass a property id.
        this.eoua(gck.SPropRMark, gck.SWall);
    }

    private void WriteColumns()
    {
        // The stored column count is written minus one, and a null or zero count writes nothing; 3
        // columns are written as 2.
        object count = eotq.eekw(2350);
        if (count != null && (int)count != 0)
        {
            eotr.dkev(gck.SColumns, (int)count - 1);
        }
        this.eoua(gck.SFEvenlySpaced, 2360);
        eoud(gck.SDxaColumns, 2370);
        TextColumnCollection columns = (TextColumnCollection)eotq.eekw(2380);
        if (columns != null)
        {
            // Every column writes its width, but spacing is written only between columns. Three
            // columns give three widths and two spacings, each cast to short and tagged with the
            // column index.
            for (int i = 0; i < columns.GetCount(); i++)
            {
                eotr.dkeu(gck.SDxaColWidth, i);
                eotr.Write((short)columns[i].fjdt());
                if (i < columns.GetCount() - 1)
                {
                    eotr.dkeu(gck.SDxaColSpacing, i);
                    eotr.Write((short)columns[i].fjdu());
                }
            }
        }
    }

    /// <summary>
    /// Nothing is written unless at least one of ids 2220, 2230 or 2240 is present.
    /// </summary>
    private void WritePageBorderProps()
    {
        if (eotq.bedm(2220) || eotq.bedm(2230) || eotq.bedm(2240))
        {
            int num = (int)eotq.eeky(2220);
            int num2 = !(bool)eotq.eeky(2230) ? 1 : 0;
            int num3 = (int)eotq.eeky(2240);
            // Packs the three values: the first at bit 0, the inverted flag at bit 3 and the third
            // from bit 5. For example, 1 with flag false and 2 gives 1 | 8 | 64 = 73.
            int num4 = num | num2 << 3 | num3 << 5;
            eotr.dkev(gck.SPgbProp, num4);
        }
    }
}

/// <summary>
/// states, names and indexByKey grow together in the same step, and indexByKey maps a native key to
/// its position in states. Every access to them is made under syncRoot.
/// </summary>
internal sealed class FontCache : IFieldCatalog
{
    private readonly nint handle;
    private readonly List<NativeState> states = new List<NativeState>();
    private readonly List<string> names = new List<string>();
    private readonly Dictionary<ApiResult, int> indexByKey = new Dictionary<ApiResult, int>();
    private readonly object syncRoot = new object();
    /// <summary>
    /// The constructor fills the cache immediately through ReloadFonts, between the two logging
    /// calls.
    /// </summary>
    public FontCache(nint hImc)
    {
        Logger.emqj(StringTable.cgza(1246013694));
        Logger.emqi();
        this.handle = hImc;
        this.ReloadFonts();
        Logger.emqj();
    }

    public void ReloadFonts()
    {
        lock (syncRoot)
        {
            // Every known state is first marked inactive, and only entries found again by the
            // enumeration below are reactivated. NativeState is a struct, so each one is copied,
            // changed and stored back.
            for (int i = 0; i < states.Count; i++)
            {
                NativeState state = states[i];
                state.dtva(false);
                states[i] = state;
            }
            // num is passed by ref to the native call and may change, but the array keeps the size
            // from the first count.
            int num = WindowEnumerator.amld();
            WindowInfo[] array = new WindowInfo[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = default(WindowInfo);
            }
            NativeMethods5.fcdu(array, ref num, NativeFlags4.ejez);
            foreach (WindowInfo info in array)
            {
                ApiResult key = new ApiResult(info.ctof);
                // A known key only reactivates its existing state; no new entry is added for it.
                if (indexByKey.ContainsKey(key))
                {
                    NativeState value = states[indexByKey[key]];
                    value.dtva(true);
                    states[indexByKey[key]] = value;
                }
                else
                {
                    string text = GetLayoutName(info);
                    // A new entry needs all of these: a layout name without the filtered text, an
                    // Ime or TextService style, a FindEntry hit, a non-empty text2 and a text3
                    // that matches the expected value.
                    if (!text.ToLower().Contains(StringTable.cgza(1247158514)))
                    {
                        if (info.ctog == WindowStyle.Ime || info.ctog == WindowStyle.TextService)
                        {
                            NativeHandleWrapper entry = FindEntry(text);
                            if (entry != null)
                            {
                                string text2 = entry.GetStringProperty(StringTable.cgza(1246013658));
                                string text3 = entry.GetStringProperty(StringTable.cgza(1247473993));
                                string id = entry.GetStringProperty(StringTable.cgza(1246013641));
                                // When text3 is empty, it is looked up again under a second path
                                // built from the entry's id, or set to empty if that lookup also
                                // fails.
                                if (text3 == null || text3.Equals(string.Empty))
                                {
                                    NativeHandleWrapper entry2 = ResourceLookup2.clzf.GetChildHandle(StringTable.cgza(1246013625) + id);
                                    text3 = ((entry2 != null) ? entry2.GetStringProperty(StringTable.cgza(1247473993)) : string.Empty);
                                }
                                if (string.IsNullOrEmpty(text2))
                                {
                                    Logger.emqk(StringTable.cgza(1246013579));
                                }
                                else
                                {
                                    // Keeps only the text after the last ';', so "a;b;c" becomes
                                    // "c"; a string without ';' is kept whole because LastIndexOf
                                    // returns -1.
                                    text2 = text2.Substring(text2.LastIndexOf(';') + 1);
                                    if (!string.IsNullOrEmpty(text3) && text3.ToLower().Equals(StringTable.cgza(1246013510)))
                                    {
                                        TitleBuffer title = new TitleBuffer();
                                        int size = NativeFlags4.ejfa;
                                        NativeMethods5.fcdu(info.ctof, NativeMessage.GetTitle, title, ref size);
                                        // The state is added even when Register only logs a
                                        // failure, since Register returns nothing.
                                        Register(handle, text2);
                                        NativeState item = default(NativeState);
                                        item.dtva(true);
                                        states.Add(item);
                                        names.Add(text2);
                                        // The index is states.Count - 1 after the Add, which keeps
                                        // the map, states and names aligned.
                                        indexByKey.Add(new ApiResult(info.ctof), states.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns false when the native query yields nothing or the cache is empty. An unknown key
    /// triggers ReloadFonts, which is allowed here because C# lock is reentrant on the same thread.
    /// </summary>
    public bool LoadFontInfo(nint hImc)
    {
        PackedPair pair;
        bool result = false;
        if (NativeMethods5.fcdu(hImc, out pair) > 0)
        {
            // The flag is true only when dczj is 256 or 260; the height, face, bold and italic
            // values are taken from the same native structure.
            bool flag = pair.second.alwk.dczj == 256 || pair.second.alwk.dczj == 260;
            short height = pair.second.alwk.dczf;
            ddr face = pair.second.alwk.dczi;
            bool bold = (pair.second.alwk.dczg & gdk.Bold) != 0;
            bool italic = (pair.second.alwk.dczg & gdk.Italic) != 0;
            bool created = true;
            ApiResult key = new ApiResult(pair.first.efzg);
            lock (syncRoot)
            {
                if (!indexByKey.ContainsKey(key))
                {
                    ReloadFonts();
                }
                if (states.Count == 0)
                {
                    return false;
                }
                // A key still unknown after the reload falls back to state 0.
                int num = indexByKey.ContainsKey(key) ? indexByKey[key] : 0;
                NativeState value = states[num];
                qwq font = vnr.eoum(height, face, bold, italic, out created);
                // The state receives the font only when eoum reports created; it is written back
                // either way because NativeState is a struct.
                if (created)
                {
                    value.dtvb(font, flag);
                }
                states[num] = value;
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// Drops the first four characters, then needs at least three '#'-separated parts to build the
    /// lookup path. For example, "abcdX#Y#Z" gives X, Y and Z; a text of four characters or fewer
    /// yields null.
    /// </summary>
    private static NativeHandleWrapper FindEntry(string text)
    {
        if (text.Length < 4)
        {
            return null;
        }
        text = text.Substring(4);
        string[] array = text.Split('#');
        if (array.Length < 3)
        {
            return null;
        }
        string text2 = array[0];
        string text3 = array[1];
        string text4 = array[2];
        string path = string.Format(StringTable.cgza(1246013495), text2, text3, text4);
        NativeHandleWrapper entry = ResourceLookup2.clzf.GetChildHandle(path);
        return entry;
    }
    /// <summary>
    /// Two calls are needed: the first, with a null buffer, returns the required size, and the
    /// second fills a buffer of that size. The result is read as an ANSI string and the buffer is
    /// freed.
    /// </summary>
    private static string GetLayoutName(WindowInfo info)
    {
        int size = 0;
        NativeMethods5.fcdu(info.ctof, NativeMessage.GetName, IntPtr.Zero, ref size);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        NativeMethods5.fcdu(info.ctof, NativeMessage.GetName, ptr, ref size);
        string text = Marshal.PtrToStringAnsi(ptr);
        Marshal.FreeHGlobal(ptr);
        return text;
    }
    /// <summary>
    /// Sends one request for the handle; a failure is logged with the last Win32 error and the
    /// request, and success is logged with the name.
    /// </summary>
    private static void Register(nint hImc, string name)
    {
        ShellRequest[] array = new ShellRequest[]
        {
            new ShellRequest(ProtocolType.QueryCharPosition, SocketOption.Default, hImc),
        };
        if (!NativeMethods5.fcdu(array, 1, NativeFlags4.ejex))
        {
            Logger.emqi(StringTable.cgza(1246013447), new object[]
            {
                Marshal.GetLastWin32Error(),
                array[0].ToString(),
            });
            return;
        }
        Logger.emqi(StringTable.cgza(1246015420), new object[]
        {
            name,
        });
    }
    /// <summary>
    /// Folds every state into a default one through dtva; an empty cache returns the default.
    /// </summary>
    public NativeState Fields()
    {
        NativeState result;
        lock (syncRoot)
        {
            NativeState combined = default(NativeState);
            foreach (NativeState state in states)
            {
                combined.dtva(state);
            }
            result = combined;
        }
        return result;
    }
    /// <summary>
    /// An index past the end returns the default state. A negative index passes the Count check and
    /// throws from the List indexer.
    /// </summary>
    public NativeState FieldAt(int num)
    {
        NativeState result;
        lock (syncRoot)
        {
            if (states.Count > num)
            {
                result = states[num];
            }
            else
            {
                result = default(NativeState);
            }
        }
        return result;
    }
    /// <summary>
    /// Mirrors FieldAt over names, using an empty string in place of the default.
    /// </summary>
    public string FieldName(int num)
    {
        string result;
        lock (syncRoot)
        {
            if (names.Count > num)
            {
                result = names[num];
            }
            else
            {
                result = string.Empty;
            }
        }
        return result;
    }
}

internal sealed class Paragraph3
{
    private BorderSet6 runProps;
    private ParagraphFormat4 paragraphProps;
    [xzi]
    private ContainerNode2 props;
    private List<ChildNode2> children = new List<ChildNode2>();

    internal Paragraph3()
    {
    }

    internal Paragraph3(ParagraphFormat4 paragraphFormat, BorderSet6 runProperties)
    {
        this.paragraphProps = paragraphFormat;
        this.runProps = runProperties;
    }

    /// <summary>
    /// MemberwiseClone copies references, so the paragraph and run properties are replaced by their
    /// own clones. Children are rebuilt from zcz() copies through AddChild, so each copy is
    /// attached to the clone. The props container stays shared with the original.
    /// </summary>
    internal Paragraph3 Clone()
    {
        Paragraph3 clone = (Paragraph3)this.MemberwiseClone();
        if (paragraphProps != null)
        {
            clone.paragraphProps = paragraphProps.Clone();
        }
        if (runProps != null)
        {
            clone.runProps = runProps.ebar();
        }
        if (children != null)
        {
            clone.children = new List<ChildNode2>(children.Count);
            foreach (ChildNode2 child in children)
            {
                clone.AddChild(child.zcz());
            }
        }
        return clone;
    }

    internal void AddChild(ChildNode2 child)
    {
        // The child's parent is set through zcz(this) before it is stored, so every child in the
        // list points back to this paragraph.
        child.zcz(this);
        children.Add(child);
    }

    /// <summary>
    /// The container is stored even when it is null; null leaves the existing formats untouched.
    /// Otherwise both formats are created if missing and bound to container.dhjz().
    /// </summary>
    internal void SetProps(ContainerNode2 container)
    {
        props = container;
        if (container == null)
        {
            return;
        }
        EnsureParagraphProps().SetAttributeSource(container.dhjz());
        EnsureParagraphProps().GetBorders().ebas(this, container.dhjz());
        EnsureRunProps().ebas(this, container.dhjz());
    }

    /// <summary>
    /// Only ListLevel5 children contribute text through covq(); all other children are skipped.
    /// </summary>
    internal string GetText()
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (ChildNode2 child in GetChildren())
        {
            ListLevel5 level = child as ListLevel5;
            if (level != null)
            {
                stringBuilder.Append(level.covq());
            }
        }
        return stringBuilder.ToString();
    }

    internal IList<ChildNode2> GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Created on first request, so callers always get a non-null format that later calls share.
    /// </summary>
    internal ParagraphFormat4 EnsureParagraphProps()
    {
        if (paragraphProps == null)
        {
            paragraphProps = new ParagraphFormat4();
        }
        return paragraphProps;
    }

    internal BorderSet6 EnsureRunProps()
    {
        if (runProps == null)
        {
            runProps = new BorderSet6();
        }
        return runProps;
    }

    internal void SetRunProps(BorderSet6 runProperties)
    {
        this.runProps = runProperties;
    }

    internal ContainerNode2 GetProps()
    {
        return props;
    }

    /// <summary>
    /// Returns null for an empty paragraph instead of throwing.
    /// </summary>
    internal ChildNode2 GetFirstChild()
    {
        if (children.Count <= 0)
        {
            return null;
        }
        return children[0];
    }
}

/// <summary>
/// The algorithm is validated once at construction; each Encrypt call builds a new cipher, so no
/// cipher state carries over between calls.
/// </summary>
internal sealed class CipherEncryptor : put
{
    private readonly CipherSettings settings;
    private readonly CipherAlgorithm algorithm;
    internal CipherEncryptor(CipherSettings cipherSettings, CipherAlgorithm cipherAlgorithm)
    {
        this.settings = cipherSettings;
        this.algorithm = Validate(cipherAlgorithm);
    }

    private static CipherAlgorithm Validate(CipherAlgorithm cipherAlgorithm)
    {
        // A null algorithm, or one whose crxt() is true, throws ArgumentException before any
        // fields are used.
        if (cipherAlgorithm == null || cipherAlgorithm.crxt())
        {
            throw new ArgumentException(StringTable.cgza(1246219867), StringTable.cgza(1246219834));
        }
        return cipherAlgorithm;
    }

    public byte[] Encrypt(byte[] bytes, int num, int num2)
    {
        try
        {
            BufferedCipher cipher = new BufferedCipher((IStreamEncoder2)new BlockEngine());
            // The cipher is set for encryption with the algorithm wrapped together with
            // settings.acbz().
            cipher.Initialize(true, (ICipherParameters2)new WrappedSource((ICipherParameters2)algorithm, settings.acbz()));
            return cipher.ComputeShare(bytes, num, num2);
        }
        catch (AuthenticationException ex)
        {
            throw new ErrorCodeException((short)80, ex);
        }
    }
}
