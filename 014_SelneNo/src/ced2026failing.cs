/*
 * Defines several mostly standalone internal types: a binary container block that writes a
 * version, label, header and counted child records; a text-span renderer; drawing-state and flag
 * holders; a reader and writer for a length-prefixed JPEG marker segment; a CSS text-shadow token
 * parser; a path geometry builder; and a format loader descriptor. The geometry builder is the
 * most involved part. It turns curve commands, circles, ellipses, polylines and rounded rectangles
 * into path figures of Bézier and polyline segments. BuildSegments passes quadratic commands to
 * BuildQuadraticCurves, and BuildRoundedRectFigure draws its four corners through the nested
 * RoundedRectBuilder. State carries between curve commands only through the Offsets dictionaries
 * of the tables passed in: each curve appends the points it used, so a following smooth curve can
 * mirror the previous control point.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Container record that writes a fixed int32, a version, a Unicode label, a header and a counted
/// list of child records; GetMinPayloadSize adds up the same pieces plus the handler's size.
/// </summary>
[global::ConfigurationAttribute(FormatKind.Binary)]
[global::LabelAttribute]
internal sealed class ChildContainerBlock : WmfObjectBase
{
    /// <summary>
    /// Convenience constructor that fixes the version at 16, wraps both names in PrefixedValue and
    /// takes the label from the string table, then delegates to the full constructor.
    /// </summary>
    public ChildContainerBlock(string handlerName, string headerName, WmfObjectBase[] children)
        : this(16, new PrefixedValue(handlerName), new PrefixedValue(headerName), StringTable.GetString(1523033245), children)
    {
    }

    /// <summary>
    /// The handler goes to the base class. The header must be non-null because sizing and writing
    /// dereference it, but children may be null here, unlike in SetChildren, and then count as zero
    /// children.
    /// </summary>
    public ChildContainerBlock(int version, PrefixedValue handler, PrefixedValue header, string label, WmfObjectBase[] children)
        : base(handler)
    {
        if (header == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729018));
        }

        this.version = version;
        this.header = header;
        this.label = label;
        this.children = children;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize()
    {
        // Returns the same fixed int32 that ReadPayload writes first, whatever the block holds.
        return 1331839346;
    }

    /// <summary>
    /// A null children array gives 0, so the writer emits a zero count and no child records.
    /// </summary>
    public int GetChildCount()
    {
        int count = 0;
        if (GetChildren() != null)
        {
            count = GetChildren().Length;
        }

        return count;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public PrefixedValue GetHeader()
    {
        return header;
    }

    public void SetHeader(PrefixedValue value)
    {
        // Null is refused so the header stays usable for GetMinPayloadSize and ReadPayload.
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729007));
        }

        header = value;
    }

    public WmfObjectBase[] GetChildren()
    {
        return children;
    }

    public void SetChildren(WmfObjectBase[] value)
    {
        // Unlike the constructors, this refuses null; pass an empty array to clear the children.
        if (value == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522728976));
        }

        children = value;
    }

    /// <summary>
    /// Sums the handler's size, the fixed int32 and the version (4 bytes each), the label's Unicode
    /// string size, the header's size, the 4-byte child count, and each child's own minimum size.
    /// Example: with no children the total is handler + label + header + 12 bytes.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int GetMinPayloadSize()
    {
        int size = 0;
        size += GetHandler().GetSize();
        size += 4;
        size += 4;
        size += PsdStrings.GetUnicodeStringSize(GetLabel());
        size += GetHeader().GetSize();
        size += 4;
        // Null children add nothing, matching the zero count GetChildCount reports.
        if (children != null)
        {
            foreach (WmfObjectBase child in children)
            {
                size += child.GetMinPayloadSize();
            }
        }

        return size;
    }

    /// <summary>
    /// Writes the payload into the stream in the order GetMinPayloadSize counts it: the fixed int32
    /// and version as big-endian int32 values, the label, the header, the child count, then each
    /// child's full record through WriteRecord. The count written and the loop bound come from the
    /// same GetChildCount.
    /// </summary>
    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1331839346));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(version));
        PsdStrings.WriteUnicodeString(stream, GetLabel());
        header.WriteTo(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetChildCount()));
        for (int index = 0; index < GetChildCount(); index++)
        {
            GetChildren()[index].WriteRecord(stream);
        }
    }

    [global::SerializedAttribute]
    private int version;
    [global::SerializedAttribute]
    private PrefixedValue header;
    [global::SerializedAttribute]
    private string label;
    [global::SerializedAttribute]
    private WmfObjectBase[] children;

    /// <summary>
    /// Private parameterless constructor marked with DefaultConstructorAttribute; every field keeps
    /// its default, so header is null until SetHeader or another assignment fills it.
    /// </summary>
    [global::DefaultConstructorAttribute]
    private ChildContainerBlock()
    : base()
    {
    }
}

/// <summary>
/// Draws one text span. It shifts the rasterizer cursor right by the span's SpaceBefore, applies
/// the span style to the context, then draws the text with a font built from that style.
/// </summary>
internal sealed class TextSpanRenderer : StyledObjectHandler
{
    public TextSpanRenderer()
        : base()
    {
    }

    protected override void ProcessObject(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject obj)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextSpan textSpan = obj as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextSpan;
        // Objects that are not text spans are ignored without touching the cursor or the style.
        if (textSpan == null)
        {
            return;
        }

        SelneNo.PointF position = context.GetRasterizer().GetCursor().GetPosition();
        // The cursor shift and style change happen before the null-text check, so a span with no
        // text still moves the cursor and leaves its style active. Example: cursor at (100, 40)
        // with SpaceBefore 5 moves to (105, 40).
        context.GetRasterizer().GetCursor().SetPosition(new SelneNo.PointF(position.X + textSpan.Style.SpaceBefore, position.Y));
        context.SetGraphicStyle(textSpan.Style);
        if (textSpan.Text == null)
        {
            return;
        }

        // SpaceBefore is passed to DrawText a second time, together with line height, text color
        // and the context's visibility flag.
        context.GetRasterizer().DrawText(textSpan.Text, OpenDocumentRenderHelper.CreateFont(textSpan.Style.Font), textSpan.Style.TextColor, textSpan.Style.LineHeight, textSpan.Style.SpaceBefore, context.GetVisible());
    }
}

/// <summary>
/// Mutable drawing state with virtual accessors: scalar settings plus three fixed-size arrays (16
/// bytes, 4 bytes, 16 MotionVector entries). The arrays are allocated once and never replaced, so
/// the getters hand out the live arrays.
/// </summary>
internal class DrawingState2
{
    private readonly byte[] table = new byte[16];
    private readonly byte[] shortTable = new byte[4];
    private readonly MotionVector[] pathCache = new MotionVector[16];
    private bool enabled;
    private PredictionMode colorValue;
    private byte alphaLevel;
    private BlockKind2 pattern;
    private byte lineCap;
    private byte lineJoin;
    private MotionVector clipPath;
    private int sampleCount;
    private int sampleIndex;
    private byte flagsByte;

    public DrawingState2()
        : base()
    {
    }

    /// <summary>
    /// Copy constructor. Scalars go through the virtual setters, so a subclass override runs during
    /// construction. The arrays are filled by Array.Copy into this instance's own arrays, so later
    /// SetTableEntry or FillShortTable calls on either object leave the other unchanged.
    /// </summary>
    public DrawingState2(DrawingState2 other)
    : base()
    {
        SetEnabled(other.GetEnabled());
        SetColorValue(other.GetColorValue());
        SetAlphaLevel(other.GetAlphaLevel());
        SetPattern(other.GetPattern());
        SetLineCap(other.GetLineCap());
        SetLineJoin(other.GetLineJoin());
        System.Array.Copy(other.GetTable(), table, 16);
        System.Array.Copy(other.GetShortTable(), shortTable, 4);
        SetClipPath(other.GetClipPath());
        System.Array.Copy(other.GetPathCache(), pathCache, 16);
        SetSampleCount(other.GetSampleCount());
        SetSampleIndex(other.GetSampleIndex());
        SetFlagsByte(other.GetFlagsByte());
    }

    public virtual bool GetEnabled()
    {
        return enabled;
    }

    public virtual void SetEnabled(bool value)
    {
        enabled = value;
    }

    public virtual PredictionMode GetColorValue()
    {
        return colorValue;
    }

    public virtual void SetColorValue(PredictionMode value)
    {
        colorValue = value;
    }

    public virtual byte GetAlphaLevel()
    {
        return alphaLevel;
    }

    public virtual void SetAlphaLevel(byte value)
    {
        alphaLevel = value;
    }

    public virtual BlockKind2 GetPattern()
    {
        return pattern;
    }

    public virtual void SetPattern(BlockKind2 value)
    {
        pattern = value;
    }

    public virtual byte GetLineCap()
    {
        return lineCap;
    }

    public virtual void SetLineCap(byte value)
    {
        lineCap = value;
    }

    public virtual byte GetLineJoin()
    {
        return lineJoin;
    }

    public virtual void SetLineJoin(byte value)
    {
        lineJoin = value;
    }

    /// <summary>
    /// Returns the live 16-byte array, not a copy; writing through it changes this state.
    /// </summary>
    public virtual byte[] GetTable()
    {
        return table;
    }

    public virtual byte[] GetShortTable()
    {
        return shortTable;
    }

    public virtual MotionVector GetClipPath()
    {
        return clipPath;
    }

    public virtual void SetClipPath(MotionVector value)
    {
        clipPath = value;
    }

    public virtual MotionVector[] GetPathCache()
    {
        return pathCache;
    }

    public virtual int GetSampleCount()
    {
        return sampleCount;
    }

    public virtual void SetSampleCount(int value)
    {
        sampleCount = value;
    }

    public virtual int GetSampleIndex()
    {
        return sampleIndex;
    }

    public virtual void SetSampleIndex(int value)
    {
        sampleIndex = value;
    }

    public virtual byte GetFlagsByte()
    {
        return flagsByte;
    }

    public virtual void SetFlagsByte(byte value)
    {
        flagsByte = value;
    }

    /// <summary>
    /// index must be 0–15; any other value throws IndexOutOfRangeException.
    /// </summary>
    public virtual void SetTableEntry(int index, byte value)
    {
        table[index] = value;
    }

    /// <summary>
    /// Copies exactly 4 bytes, the fixed length of both short tables.
    /// </summary>
    public virtual void CopyShortTableFrom(DrawingState2 other)
    {
        System.Array.Copy(other.GetShortTable(), shortTable, 4);
    }

    /// <summary>
    /// Writes value as four bytes into the 4-byte shortTable starting at offset 0, filling it
    /// completely.
    /// </summary>
    public virtual void FillShortTable(int value)
    {
        BinaryHelpers2.WriteBigEndianInt32(shortTable, value, 0);
    }

    /// <summary>
    /// index must be 0–15, the fixed length of pathCache.
    /// </summary>
    public virtual void SetPathCacheEntry(int index, MotionVector vector)
    {
        pathCache[index] = vector;
    }
}

/// <summary>
/// Holds the data bytes of one length-prefixed JPEG marker segment. ReadSegment reads the 2-byte
/// length word and the data after it, and WriteSegment emits the marker bytes, the length and the
/// data.
/// </summary>
internal sealed class PhotoshopSegment
{
    private byte[] segmentData;

    public PhotoshopSegment()
        : base()
    {
    }

    public byte[] GetSegmentData()
    {
        return segmentData;
    }

    public void SetSegmentData(byte[] value)
    {
        segmentData = value;
    }

    /// <summary>
    /// Reads the length word first, so any marker bytes must already have been consumed. The length
    /// counts its own two bytes: a length of 10 yields 8 data bytes, and anything under 2 is
    /// rejected.
    /// </summary>
    public static PhotoshopSegment ReadSegment(JpegStreamReader reader)
    {
        PhotoshopSegment segment = new PhotoshopSegment();
        int length;
        reader.TryReadMarkerWord(out length);
        if (length < 2)
        {
            throw new global::System.IO.InvalidDataException("Invalid Photoshop segment length.");
        }

        segment.SetSegmentData(new byte[length - 2]);
        // Fills the whole buffer from the reader; a length of exactly 2 gives an empty buffer and
        // reads nothing.
        reader.ReadBytes(segment.GetSegmentData(), 0, segment.GetSegmentData().Length);
        return segment;
    }

    /// <summary>
    /// Writes marker, then length, then data; after the marker this is the layout ReadSegment
    /// parses.
    /// </summary>
    public void WriteSegment(global::System.IO.Stream stream)
    {
        WriteMarker(stream);
        WriteLength(stream);
        WriteData(stream);
    }

    private void WriteMarker(global::System.IO.Stream stream)
    {
        stream.WriteByte((byte)255);
        stream.WriteByte((byte)237);
    }

    private void WriteLength(global::System.IO.Stream stream)
    {
        // The length includes its own two bytes, mirroring the subtraction in ReadSegment; 8 data
        // bytes give 10. The ushort cast keeps only the low 16 bits, so data longer than 65533
        // bytes produces a wrapped length.
        int length = GetSegmentData().Length + 2;
        WriteUInt16BigEndian(stream, (ushort)length);
    }

    private void WriteUInt16BigEndian(global::System.IO.Stream stream, ushort value)
    {
        // BitConverter returns bytes in host order; writing index 1 then index 0 puts the high
        // byte first on a little-endian host, so 10 becomes 0x00 then 0x0A.
        byte[] bytes = global::System.BitConverter.GetBytes(value);
        stream.WriteByte(bytes[1]);
        stream.WriteByte(bytes[0]);
    }

    private void WriteData(global::System.IO.Stream stream)
    {
        stream.Write(GetSegmentData(), 0, GetSegmentData().Length);
    }
}

/// <summary>
/// Plain holder of public fields; the constructor only forwards source to the InstanceState base,
/// and each field declared here starts at its default.
/// </summary>
internal sealed class LayerChannelState : InstanceState
{
    public PredictorState[] channelRecords;
    public DecoderState4[,] cellGrid;
    public MatrixState colorSpace;
    public sbyte[,] signedGrid;
    public int columnCount;
    public int rowCount;
    public int depth;
    public bool isCompressed;

    public LayerChannelState(InstanceState source)
        : base(source)
    {
    }
}

internal sealed class NullPlaceholder
{
    public NullPlaceholder()
        : base()
    {
    }
}

/// <summary>
/// Wraps a TraceStatusInfo list that stays null until assigned through Usages; the getter returns
/// that same list instance.
/// </summary>
internal sealed class UsageHolder
{
    private System.Collections.Generic.List<TraceStatusInfo> usages;

    public UsageHolder()
        : base()
    {
    }

    public System.Collections.Generic.List<TraceStatusInfo> Usages
    {
        get
        {
            return usages;
        }
        set
        {
            usages = value;
        }
    }
}

/// <summary>
/// Builds tokens of six random uppercase letters followed by '+' and prefixes strings with them,
/// using one Random shared by all calls.
/// </summary>
internal sealed class TokenFactory
{
    private static readonly global::System.Random random;

    /// <summary>
    /// The Random is created once with its default seed and reused by every CreateToken call.
    /// </summary>
    static TokenFactory()
    {
        random = new global::System.Random();
    }

    public TokenFactory()
        : base()
    {
    }

    /// <summary>
    /// Example: "Name" becomes something like "QKXWPA+Name"; a null value yields just the token,
    /// because string concatenation treats null as empty.
    /// </summary>
    public static string PrefixWithToken(string value)
    {
        return CreateToken() + value;
    }

    public static string CreateToken()
    {
        global::System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int index = 0; index < 6; index++)
        {
            // NextDouble lies in [0, 1), so the sum lies in [65, 91) and the char cast truncates
            // it to 65–90, the letters A–Z. Example: 0.5 gives 78.0, the letter N.
            builder.Append((char)(random.NextDouble() * 26.0 + 65.0));
        }

        builder.Append('+');
        return builder.ToString();
    }
}

internal sealed class ReservedNode : DefaultFileFilters
{
    public ReservedNode()
        : base()
    {
    }
}

/// <summary>
/// Groups a color setting with lock, selection, enabled, dirty and opacity values; each instance
/// creates its own settings object.
/// </summary>
internal sealed class RenderFlags
{
    public ColorTriplet settings = new ColorTriplet();
    public bool isLocked;
    public bool isSelected;
    public bool isEnabled;
    public bool isDirty;
    public byte opacity;

    public RenderFlags()
        : base()
    {
    }

    /// <summary>
    /// Copies all six fields. Settings is filled in place through ColorTriplet.CopyFrom rather than
    /// reassigned, so the two RenderFlags never share one settings object.
    /// </summary>
    public void CopyFrom(RenderFlags other)
    {
        settings.CopyFrom(other.settings);
        opacity = other.opacity;
        isDirty = other.isDirty;
        isEnabled = other.isEnabled;
        isLocked = other.isLocked;
        isSelected = other.isSelected;
    }
}

/// <summary>
/// Font source entry with an extra sequence number; name, source and offset go to the FontSource
/// base.
/// </summary>
internal sealed class SequencedEntry : FontSource
{
    private int sequence;

    public SequencedEntry(int sequence, string name, StreamSource2 source, long offset)
        : base(name, source, offset)
    {
        this.sequence = sequence;
    }

    /// <summary>
    /// The stored int is widened to long on return, so no value is lost.
    /// </summary>
    public long GetSequence()
    {
        return sequence;
    }
}

/// <summary>
/// Parses the text-shadow value from a chain of token nodes into a ValueList of at most four
/// entries. Its initial value is a list holding only None, and it is not inherited.
/// </summary>
internal sealed class TextShadowParser : CssProperty
{
    public TextShadowParser()
        : base()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetCssName()
    {
        return StringTable.GetString(1522935260);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetPropertyId()
    {
        return CssProperty2.TextShadow;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool GetIsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.None });
    }

    /// <summary>
    /// Walks from tree through GetFirstChild, treating each node as the next position. Positions 0
    /// and 1 use the base parser; position 2 uses the Color parser when the node's depth is 35,
    /// else the base parser; position 3 uses the Color parser; a fifth node throws. Example: three
    /// nodes, the last at depth 35, give [base, base, color].
    /// </summary>
    public override ValueCodeBase ParseTokens(INodeTree tree, StyleResolver resolver)
    {
        ValueList values = new ValueList();
        INodeTree node = tree;
        int position = 0;
        while (node != null)
        {
            if (position == 0)
            {
                // At the first position a depth-35 node must match the string-table keyword,
                // ignoring case. A match returns a list holding only None and ignores any later
                // nodes; any other label throws.
                if (35 == node.GetDepth())
                {
                    if (StringTable.GetString(1522926715).Equals(node.GetLabel(), System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        values.Add(CssValues.CssValueSet.None);
                        return values;
                    }
                    else
                    {
                        throw CreateInvalidValueException(tree.GetLabel());
                    }
                }

                values.Add(base.ParseTokens(node, resolver));
            }
            else if (position == 1)
            {
                values.Add(base.ParseTokens(node, resolver));
            }
            else if (position == 2)
            {
                if (35 == node.GetDepth())
                {
                    values.Add(resolver.GetPropertyByKey(CssProperty2.Color).ParseTokens(node, resolver));
                }
                else
                {
                    values.Add(base.ParseTokens(node, resolver));
                }
            }
            else if (position == 3)
            {
                values.Add(resolver.GetPropertyByKey(CssProperty2.Color).ParseTokens(node, resolver));
            }
            else
            {
                throw ErrorFactory.CreateUnexpectedTokenException(tree.GetDepth());
            }

            node = node.GetFirstChild();
            position++;
        }

        // A null tree skips the loop and returns an empty list.
        return values;
    }
}

/// <summary>
/// Turns parsed shape nodes into path figures of Bézier and polyline segments, converting lengths
/// through unitConverter and applying transforms through transformParser.
/// </summary>
internal sealed class PathGeometryBuilder
{
    /// <summary>
    /// Integer values of previous.mode after which a smooth cubic mirrors the previous curve's
    /// second control point; after any other mode its first control point equals the start point.
    /// </summary>
    private static readonly System.Collections.Generic.List<int> cubicSegmentModes = new System.Collections.Generic.List<int>()
    {
        10,
        11,
        12,
        13
    };

    /// <summary>
    /// Integer values of previous.mode after which a smooth quadratic mirrors the previous control
    /// point about the pen; otherwise the control point equals the start point.
    /// </summary>
    private static readonly System.Collections.Generic.List<int> quadraticSegmentModes = new System.Collections.Generic.List<int>()
    {
        14,
        15,
        16,
        17
    };

    [global::SerializedAttribute]
    private UnitConverter unitConverter;
    [global::SerializedAttribute]
    private TransformParser transformParser;
    [global::SerializedAttribute]
    private PathGeometryBuilder.RoundedRectBuilder roundedRectBuilder;

    /// <summary>
    /// Leaves unitConverter, transformParser and roundedRectBuilder null, so the length-parsing and
    /// rounded-rectangle methods need them filled before use.
    /// </summary>
    [global::DefaultConstructorAttribute]
    private PathGeometryBuilder()
    : base()
    {
    }

    /// <summary>
    /// RoundedRectBuilder has only static data, so the one instance created here serves every call.
    /// </summary>
    internal PathGeometryBuilder(UnitConverter unitConverter, TransformParser transformParser)
    {
        this.unitConverter = unitConverter;
        this.transformParser = transformParser;
        roundedRectBuilder = new PathGeometryBuilder.RoundedRectBuilder();
    }

    /// <summary>
    /// Copies values by key, so the dictionary must hold keys 0 through Count-1, or a
    /// KeyNotFoundException is thrown. Example: {0:1, 1:2, 2:3, 3:4} gives points [1, 2, 3, 4].
    /// </summary>
    internal Aspose.Rendering.GarmenixPolyLineSegment CreatePolyLineSegment(ConfigNode node, System.Collections.Generic.Dictionary<int, float> values, bool closed)
    {
        float[] points = new float[values.Count];
        int index = 0;
        for (; index < values.Count; index++)
        {
            points[index] = values[index];
        }

        Aspose.Rendering.GarmenixPolyLineSegment segment = new Aspose.Rendering.GarmenixPolyLineSegment(points);
        return segment;
    }

    /// <summary>
    /// Samples count points evenly in t from 0 to 1 inclusive, using t = index/(count-1); count 5
    /// gives t = 0, 0.25, 0.5, 0.75, 1. controlPoints needs eight values: start, first control,
    /// second control and end, as x,y pairs.
    /// </summary>
    internal static System.Drawing.PointF[] SampleBezierCurve(float[] controlPoints, int count)
    {
        System.Drawing.PointF[] samples = new System.Drawing.PointF[count];
        for (int index = 0; index < count; index++)
        {
            float t = (float)index / (float)(count - 1);
            System.Drawing.PointF point = BezierGeometry.EvaluateBezierPoint(new System.Drawing.PointF(controlPoints[0], controlPoints[1]), new System.Drawing.PointF(controlPoints[2], controlPoints[3]), new System.Drawing.PointF(controlPoints[4], controlPoints[5]), new System.Drawing.PointF(controlPoints[6], controlPoints[7]), t);
            samples[index] = point;
        }

        return samples;
    }

    /// <summary>
    /// Reads the same eight-value layout as SampleBezierCurve into a BezierSegment3.
    /// </summary>
    internal BezierSegment3 CreateBezierSegment(float[] controlPoints)
    {
        BezierSegment3 segment = new BezierSegment3();
        segment.SetStart(new System.Drawing.PointF(controlPoints[0], controlPoints[1]));
        segment.SetControl1(new System.Drawing.PointF(controlPoints[2], controlPoints[3]));
        segment.SetControl2(new System.Drawing.PointF(controlPoints[4], controlPoints[5]));
        segment.SetEnd(new System.Drawing.PointF(controlPoints[6], controlPoints[7]));
        return segment;
    }

    /// <summary>
    /// Mirrors point through center: point (8, 2) about center (10, 0) gives (12, -2).
    /// </summary>
    private System.Drawing.PointF ReflectPoint(System.Drawing.PointF point, System.Drawing.PointF center)
    {
        return new System.Drawing.PointF()
        {
            X = center.X + (center.X - point.X),
            Y = center.Y + (center.Y - point.Y)
        };
    }

    /// <summary>
    /// Builds the Bézier nodes for one path command from current.Weights, with startX/startY as the
    /// pen and previous.Offsets as the record of the previous command's points. Each handled branch
    /// appends the points it used to current.Offsets under keys continuing from its Count. A mode
    /// no branch handles leaves points as eight zeros, giving one segment with every point at (0,
    /// 0).
    /// </summary>
    internal BezierNode[] BuildSegments(ConfigNode node, ref FilterTable current, FilterTable previous, bool closed, float startX, float startY)
    {
        float[] points = new float[8];
        System.Collections.Generic.Dictionary<int, float> weights = current.Weights;
        System.Collections.Generic.Dictionary<int, float> offsets = current.Offsets;
        System.Collections.Generic.Dictionary<int, float> previousOffsets = previous.Offsets;
        // Full cubic: the start is the pen, and the six weights are absolute control and end
        // coordinates, or offsets from the pen in the relative form. Example: pen (10, 10) with
        // relative weights 1,2,3,4,5,6 gives controls (11, 12) and (13, 14) and end (15, 16).
        if (current.mode == FilterMode.CurveTo || current.mode == FilterMode.CurveToRelative)
        {
            points[0] = startX;
            points[1] = startY;
            if (current.mode == FilterMode.CurveToRelative)
            {
                points[2] = startX + weights[0];
                points[3] = startY + weights[1];
                points[4] = startX + weights[2];
                points[5] = startY + weights[3];
                points[6] = startX + weights[4];
                points[7] = startY + weights[5];
            }
            else
            {
                points[2] = weights[0];
                points[3] = weights[1];
                points[4] = weights[2];
                points[5] = weights[3];
                points[6] = weights[4];
                points[7] = weights[5];
            }

            // All eight values are appended, start included, so the last four offsets are the
            // second control point and the end point.
            foreach (float value in points)
            {
                offsets.Add(offsets.Count, value);
            }
        }
        else if (current.mode == FilterMode.SmoothCurveTo || current.mode == FilterMode.SmoothCurveToRelative)
        {
            // After a cubic, the first control point is the previous second control point mirrored
            // through the previous end point, both read from the last four offsets; otherwise it
            // coincides with the start.
            if (cubicSegmentModes.Contains((int)previous.mode))
            {
                points[0] = startX;
                points[1] = startY;
                System.Drawing.PointF reflected = ReflectPoint(new System.Drawing.PointF(previousOffsets[previousOffsets.Count - 4], previousOffsets[previousOffsets.Count - 3]), new System.Drawing.PointF(previousOffsets[previousOffsets.Count - 2], previousOffsets[previousOffsets.Count - 1]));
                points[2] = reflected.X;
                points[3] = reflected.Y;
            }
            else
            {
                points[0] = startX;
                points[1] = startY;
                points[2] = startX;
                points[3] = startY;
            }

            if (current.mode == FilterMode.SmoothCurveToRelative)
            {
                points[4] = startX + weights[0];
                points[5] = startY + weights[1];
                points[6] = startX + weights[2];
                points[7] = startY + weights[3];
            }
            else
            {
                points[4] = weights[0];
                points[5] = weights[1];
                points[6] = weights[2];
                points[7] = weights[3];
            }

            // Smooth cubics also append all eight values, keeping the last-four layout that a
            // following smooth cubic reads.
            foreach (float value in points)
            {
                offsets.Add(offsets.Count, value);
            }
        }
        else if (current.mode == FilterMode.QuadraticCurveTo || current.mode == FilterMode.QuadraticCurveToRelative)
        {
            // A quadratic command may hold several curves; BuildQuadraticCurves returns their
            // cubic forms back to back and records the offsets itself.
            points = BuildQuadraticCurves(current, startX, startY);
        }
        else if (current.mode == FilterMode.SmoothQuadraticCurveTo || current.mode == FilterMode.SmoothQuadraticCurveToRelative)
        {
            float[] quadratic = new float[6];
            // After a quadratic, offsets end with control x, control y, end x, end y, so Count-4
            // and Count-3 give the previous control point, which is mirrored through the pen.
            // Example: previous control (4, 0) with pen (6, 2) gives (8, 4).
            if (quadraticSegmentModes.Contains((int)previous.mode))
            {
                quadratic[0] = startX;
                quadratic[1] = startY;
                System.Drawing.PointF reflected = ReflectPoint(new System.Drawing.PointF(previousOffsets[previousOffsets.Count - 4], previousOffsets[previousOffsets.Count - 3]), new System.Drawing.PointF(startX, startY));
                quadratic[2] = reflected.X;
                quadratic[3] = reflected.Y;
            }
            else
            {
                quadratic[0] = startX;
                quadratic[1] = startY;
                quadratic[2] = startX;
                quadratic[3] = startY;
            }

            if (current.mode == FilterMode.SmoothQuadraticCurveToRelative)
            {
                quadratic[4] = startX + weights[0];
                quadratic[5] = startY + weights[1];
            }
            else
            {
                quadratic[4] = weights[0];
                quadratic[5] = weights[1];
            }

            // Only one curve is built here. The six quadratic values are converted to cubic
            // control points for drawing, but the quadratic values themselves are what gets
            // appended.
            points = BezierGeometry.ToCubicControlPoints(quadratic);
            foreach (float value in quadratic)
            {
                offsets.Add(offsets.Count, value);
            }
        }

        // points is cut into groups of eight floats (start, two controls, end); integer division
        // drops any remainder shorter than eight.
        int count = points.Length / 8;
        BezierNode[] nodes = new BezierNode[count];
        int index = 0;
        for (int k = 0; k < count; k++)
        {
            BezierSegment3 segment = new BezierSegment3();
            // Arguments are evaluated left to right, so each X takes the earlier float and each Y
            // the next.
            segment.SetStart(new System.Drawing.PointF(points[index++], points[index++]));
            segment.SetControl1(new System.Drawing.PointF(points[index++], points[index++]));
            segment.SetControl2(new System.Drawing.PointF(points[index++], points[index++]));
            segment.SetEnd(new System.Drawing.PointF(points[index++], points[index++]));
            BezierNode bezierNode = new BezierNode(segment);
            nodes[k] = bezierNode;
        }

        return nodes;
    }

    /// <summary>
    /// Reads weights four at a time (control x, control y, end x, end y) for weights.Count/4 curves
    /// and ignores any leftover weights. In relative form each curve is offset from the previous
    /// curve's end. Example: pen (10, 10) with weights 1,2,3,4,1,1,2,2 gives control (11, 12), end
    /// (13, 14), then control (14, 15), end (15, 16).
    /// </summary>
    private float[] BuildQuadraticCurves(FilterTable table, float startX, float startY)
    {
        int index = 0;
        float[] quadratic;
        System.Collections.Generic.Dictionary<int, float> weights = table.Weights;
        int count = weights.Count / 4;
        bool relative = table.mode == FilterMode.QuadraticCurveToRelative;
        float x = startX;
        float y = startY;
        System.Collections.Generic.List<float> result = new System.Collections.Generic.List<float>();
        index = 0;
        for (int curve = 0; curve < count; curve++)
        {
            quadratic = new float[6];
            quadratic[0] = x;
            quadratic[1] = y;
            if (relative)
            {
                quadratic[2] = x + weights[index++];
                quadratic[3] = y + weights[index++];
                quadratic[4] = x + weights[index++];
                quadratic[5] = y + weights[index++];
            }
            else
            {
                quadratic[2] = weights[index++];
                quadratic[3] = weights[index++];
                quadratic[4] = weights[index++];
                quadratic[5] = weights[index++];
            }

            result.AddRange(BezierGeometry.ToCubicControlPoints(quadratic));
            // Each quadratic is stored as start, control and end, like the smooth quadratic.
            foreach (float value in quadratic)
            {
                table.Offsets.Add(table.Offsets.Count, value);
            }
            // Moves the pen so the next curve starts where this one ended.
            x = quadratic[4];
            y = quadratic[5];
        }

        return result.ToArray();
    }

    /// <summary>
    /// Builds a circle figure from centre x, centre y and radius properties, each parsed through
    /// unitConverter and left at 0 when absent. Each curve from BuildCircleCurves becomes one
    /// Bézier node, read as eight values.
    /// </summary>
    internal Aspose.Rendering.GarmenixPathFigure ParseArcFigure(ConfigNode node, bool closed, System.Drawing.SizeF viewport)
    {
        float centerX = 0f;
        float centerY = 0f;
        float radius = 0f;
        // Keys that match none of the three names are ignored; a matched value is fetched again by
        // key from the same dictionary.
        foreach (System.Collections.Generic.KeyValuePair<string, string> property in node.Properties)
        {
            string key = property.Key.ToString();
            if (key == StringTable.GetString(1522564259))
            {
                centerX = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564259)].ToString(), StringTable.GetString(1522564259), node);
            }
            else if (key == StringTable.GetString(1522564266))
            {
                centerY = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564266)].ToString(), StringTable.GetString(1522564266), node);
            }
            else if (key == StringTable.GetString(1523047094))
            {
                radius = unitConverter.ParseLength(node.Properties[StringTable.GetString(1523047094)].ToString(), StringTable.GetString(1523047094), node);
            }
        }

        // ToArray(typeof(float[])) needs every element of the helper's collection to be a float[]
        // for the conversion to succeed.
        System.Collections.Generic.List<float[]> curves = new System.Collections.Generic.List<float[]>((float[][])BezierGeometry.BuildCircleCurves(radius, centerX, centerY).ToArray(typeof(float[])));
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        for (int index = 0; index < curves.Count; index++)
        {
            float[] curve = curves[index];
            BezierSegment3 segment = new BezierSegment3();
            segment.SetStart(new System.Drawing.PointF(curve[0], curve[1]));
            segment.SetControl1(new System.Drawing.PointF(curve[2], curve[3]));
            segment.SetControl2(new System.Drawing.PointF(curve[4], curve[5]));
            segment.SetEnd(new System.Drawing.PointF(curve[6], curve[7]));
            BezierNode bezierNode = new BezierNode(segment);
            figure.AddChild(bezierNode);
        }

        return figure;
    }

    /// <summary>
    /// Merges defaults into node first, then reads the centre and two radii (0 when absent) and
    /// turns them into a bounding box for BuildEllipseCurves. Example: cx 50, cy 30, rx 20, ry 10
    /// give left 30, top 20, width 40, height 20.
    /// </summary>
    internal Aspose.Rendering.GarmenixPathFigure BuildEllipseFigure(ConfigNode node, System.Drawing.SizeF viewport)
    {
        node.MergeDefaults();
        float radiusX = 0f;
        float centerX = 0f;
        float centerY = 0f;
        float radiusY = 0f;
        radiusX = 0f;
        centerX = 0f;
        foreach (System.Collections.Generic.KeyValuePair<string, string> property in node.Properties)
        {
            string key = property.Key.ToString();
            if (key == StringTable.GetString(1522564259))
            {
                centerX = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564259)].ToString(), StringTable.GetString(1522564259), node);
            }
            else if (key == StringTable.GetString(1522564253))
            {
                radiusX = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564253)].ToString(), StringTable.GetString(1522564253), node);
            }
            else if (key == StringTable.GetString(1522564266))
            {
                centerY = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564266)].ToString(), StringTable.GetString(1522564266), node);
            }
            else if (key == StringTable.GetString(1522564228))
            {
                radiusY = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564228)].ToString(), StringTable.GetString(1522564228), node);
            }
        }

        float left = centerX - radiusX;
        float top = centerY - radiusY;
        float width = radiusX * 2.0f;
        float height = radiusY * 2.0f;
        System.Collections.Generic.List<float[]> curves = new System.Collections.Generic.List<float[]>((float[][])BezierGeometry.BuildEllipseCurves(left, top, width, height).ToArray(typeof(float[])));
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        for (int index = 0; index < curves.Count; index++)
        {
            float[] curve = curves[index];
            BezierSegment3 segment = new BezierSegment3();
            segment.SetStart(new System.Drawing.PointF(curve[0], curve[1]));
            segment.SetControl1(new System.Drawing.PointF(curve[2], curve[3]));
            segment.SetControl2(new System.Drawing.PointF(curve[4], curve[5]));
            segment.SetEnd(new System.Drawing.PointF(curve[6], curve[7]));
            figure.AddChild(new BezierNode(segment));
        }

        return figure;
    }

    /// <summary>
    /// Builds a path holding one figure with one polyline of the node's point values; the transform
    /// is applied only when the node has the property checked here.
    /// </summary>
    internal Aspose.Rendering.GarmenixPath BuildPolylinePath(ConfigNode node, System.Drawing.SizeF viewport, bool closed)
    {
        float[] values = ParsePointValues(node, closed);
        Aspose.Rendering.GarmenixPath path = new Aspose.Rendering.GarmenixPath();
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        Aspose.Rendering.GarmenixPolyLineSegment segment = new Aspose.Rendering.GarmenixPolyLineSegment(values);
        figure.AddChild(segment);
        path.AddChild(figure);
        if (node.Properties.ContainsKey(StringTable.GetString(1522931532)))
        {
            transformParser.ApplyTransform(node, path);
        }

        return path;
    }

    /// <summary>
    /// Tokenizes the chosen property and parses each token as a length; blank tokens leave 0 in
    /// their slot, so positions still follow token order. When closed, two extra slots repeat the
    /// first x,y pair. Example: tokens 10 20 30 40, closed, give [10, 20, 30, 40, 10, 20].
    /// </summary>
    internal float[] ParsePointValues(ConfigNode node, bool closed)
    {
        string[] tokens = PathConverter4.Tokenize(node.Properties[StringTable.GetString(1522775871)]);
        float[] values = new float[tokens.Length + (closed ? 2 : 0)];
        int index = 0;
        for (; index < tokens.Length; index++)
        {
            string token = tokens[index].Trim();
            if (!string.IsNullOrEmpty(token))
            {
                values[index] = unitConverter.ParseLength(token, string.Empty, node);
            }
        }

        if (closed)
        {
            values[index++] = values[0];
            values[index++] = values[1];
        }

        return values;
    }

    /// <summary>
    /// Builds a closed rectangle from the node's layout box, optionally transformed, with rounded
    /// corners when either radius property is present. If any of the four required properties is
    /// missing, it returns an empty figure that is not marked closed.
    /// </summary>
    internal Aspose.Rendering.GarmenixPathFigure BuildRoundedRectFigure(ConfigNode node, bool transform)
    {
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        node.MergeDefaults();
        if (!node.Properties.ContainsKey(StringTable.GetString(1523047070)) || !node.Properties.ContainsKey(StringTable.GetString(1523047046)) || !node.Properties.ContainsKey(StringTable.GetString(1522934845)) || !node.Properties.ContainsKey(StringTable.GetString(1522935915)))
        {
            return figure;
        }

        // Geometry comes from node.Layout, and the radii are later clamped against these
        // untransformed width and height values.
        float width = node.Layout.Width;
        float height = node.Layout.Height;
        float left = node.Layout.Left;
        float top = node.Layout.Top;
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(left, top, width, height);
        if (transform)
        {
            bounds = node.Layout.TransformRectangle(bounds);
        }

        if (node.Properties.ContainsKey(StringTable.GetString(1522564253)) || node.Properties.ContainsKey(StringTable.GetString(1522564228)))
        {
            float radiusX = 0f;
            float radiusY = 0f;
            if (node.Properties.ContainsKey(StringTable.GetString(1522564253)))
            {
                radiusX = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564253)].ToString(), StringTable.GetString(1522564253), node);
            }

            if (node.Properties.ContainsKey(StringTable.GetString(1522564228)))
            {
                radiusY = unitConverter.ParseLength(node.Properties[StringTable.GetString(1522564228)].ToString(), StringTable.GetString(1522564228), node);
            }

            // Radii are clamped to half the box, then a non-positive radius borrows the other one.
            // Example: rx 30 and no ry on a 40 by 100 box: rx becomes 20, then ry = min(20, 50) =
            // 20.
            if (radiusX > width / 2.0f)
            {
                radiusX = width / 2.0f;
            }

            if (radiusY > height / 2.0f)
            {
                radiusY = height / 2.0f;
            }

            if (radiusX <= 0.0f)
            {
                radiusX = global::System.Math.Min(global::System.Math.Max(radiusY, 0.0f), width / 2.0f);
            }

            if (radiusY <= 0.0f)
            {
                radiusY = global::System.Math.Min(radiusX, height / 2.0f);
            }

            // The four corner figures are added in order. Each holds one corner arc and, unless it
            // has zero length, a straight edge, and each starts where the previous one ended, so
            // the children form one continuous outline.
            Aspose.Rendering.GarmenixPathFigure corner = roundedRectBuilder.GetTopRightArc(bounds, radiusX, radiusY);
            for (int index = 0; index < corner.ChildCount(); index++)
            {
                figure.AddChild(corner[index]);
            }

            corner = roundedRectBuilder.GetBottomRightArc(bounds, radiusX, radiusY);
            for (int index = 0; index < corner.ChildCount(); index++)
            {
                figure.AddChild(corner[index]);
            }

            corner = roundedRectBuilder.GetBottomLeftArc(bounds, radiusX, radiusY);
            for (int index = 0; index < corner.ChildCount(); index++)
            {
                figure.AddChild(corner[index]);
            }

            corner = roundedRectBuilder.GetTopLeftArc(bounds, radiusX, radiusY);
            for (int index = 0; index < corner.ChildCount(); index++)
            {
                figure.AddChild(corner[index]);
            }
        }
        else
        {
            // Without either radius property a plain rectangle is added.
            figure.AddRectangle(bounds);
        }

        figure.SetClosed(true);
        return figure;
    }

    /// <summary>
    /// Builds each corner of a rounded rectangle from a table of steps. A point is bounds.X +
    /// a·Width + b·rx and bounds.Y + c·Height + d·ry, with the four factors a, b, c, d stored in
    /// that order.
    /// </summary>
    private sealed class RoundedRectBuilder
    {
        private static readonly double curveOffset;
        private static readonly int[] stepKinds;
        private static readonly double[][] topRightSteps;
        private static readonly double[][] bottomRightSteps;
        private static readonly double[][] bottomLeftSteps;
        private static readonly double[][] topLeftSteps;

        static RoundedRectBuilder()
        {
            // About 0.4477, one minus the cubic circle-approximation constant 4/3·(√2−1) ≈ 0.5523,
            // so each control point lies 0.5523 of the radius from its arc end.
            curveOffset = 1.0 - 4.0 / 3.0 * (global::System.Math.Sqrt(2.0) - 1.0);
            // Step kind by position: 0 moves the pen, 3 draws a cubic through three points, 1
            // draws a line. Every corner table therefore lists one point, then three, then one.
            stepKinds = new int[] { 0, 3, 1 };
            topRightSteps = new double[3][];
            // Traced on bounds (0, 0, 100, 50) with both radii 10: start at (0, 10), curve through
            // (0, 4.477) and (4.477, 0) to (10, 0), then a line to (90, 0). The other three tables
            // continue clockwise and end back at (0, 10).
            topRightSteps[0] = new double[] { 0, 0, 0, 1 };
            topRightSteps[1] = new double[] { 0, 0, 0, curveOffset, 0, curveOffset, 0, 0, 0, 1, 0, 0 };
            topRightSteps[2] = new double[] { 1, -1, 0, 0 };
            bottomRightSteps = new double[3][];
            bottomRightSteps[0] = new double[] { 1, -1, 0, 0 };
            bottomRightSteps[1] = new double[] { 1, -curveOffset, 0, 0, 1, 0, 0, curveOffset, 1, 0, 0, 1 };
            bottomRightSteps[2] = new double[] { 1, 0, 1, -1 };
            bottomLeftSteps = new double[3][];
            bottomLeftSteps[0] = new double[] { 1, 0, 1, -1 };
            bottomLeftSteps[1] = new double[] { 1, 0, 1, -curveOffset, 1, -curveOffset, 1, 0, 1, -1, 1, 0 };
            bottomLeftSteps[2] = new double[] { 0, 1, 1, 0 };
            topLeftSteps = new double[3][];
            topLeftSteps[0] = new double[] { 0, 1, 1, 0 };
            topLeftSteps[1] = new double[] { 0, curveOffset, 1, 0, 0, 0, 1, -curveOffset, 0, 0, 1, -1 };
            topLeftSteps[2] = new double[] { 0, 0, 0, 1 };
        }

        public RoundedRectBuilder()
            : base()
        {
        }

        public Aspose.Rendering.GarmenixPathFigure GetTopRightArc(global::System.Drawing.RectangleF bounds, float radiusX, float radiusY)
        {
            return BuildCorner(topRightSteps, bounds, radiusX, radiusY);
        }

        public Aspose.Rendering.GarmenixPathFigure GetBottomRightArc(global::System.Drawing.RectangleF bounds, float radiusX, float radiusY)
        {
            return BuildCorner(bottomRightSteps, bounds, radiusX, radiusY);
        }

        public Aspose.Rendering.GarmenixPathFigure GetBottomLeftArc(global::System.Drawing.RectangleF bounds, float radiusX, float radiusY)
        {
            return BuildCorner(bottomLeftSteps, bounds, radiusX, radiusY);
        }

        public Aspose.Rendering.GarmenixPathFigure GetTopLeftArc(global::System.Drawing.RectangleF bounds, float radiusX, float radiusY)
        {
            return BuildCorner(topLeftSteps, bounds, radiusX, radiusY);
        }

        /// <summary>
        /// Evaluates each step's points into coordinates, then acts on the step's kind. A move only
        /// sets the pen, so each returned figure holds just the curve and, unless it has zero
        /// length, the line.
        /// </summary>
        private Aspose.Rendering.GarmenixPathFigure BuildCorner(double[][] steps, global::System.Drawing.RectangleF bounds, float radiusX, float radiusY)
        {
            float[] coordinates = new float[6];
            System.Drawing.PointF current = System.Drawing.PointF.Empty;
            Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
            for (int step = 0; step < steps.Length; step++)
            {
                int count = 0;
                double[] factors = steps[step];
                for (int index = 0; index < factors.Length; index += 4)
                {
                    coordinates[count++] = (float)(bounds.X + factors[index] * bounds.Width + factors[index + 1] * radiusX);
                    coordinates[count++] = (float)(bounds.Y + factors[index + 2] * bounds.Height + factors[index + 3] * radiusY);
                }

                int kind = stepKinds[step];
                switch (kind)
                {
                    case 0:
                        current = new System.Drawing.PointF(coordinates[0], coordinates[1]);
                        continue;
                    case 1:
                        System.Drawing.PointF next = new System.Drawing.PointF(coordinates[0], coordinates[1]);
                        // Zero-length lines are skipped, as when the radius is exactly half the
                        // width and the edge between two arcs vanishes.
                        if (next.X == current.X && next.Y == current.Y)
                        {
                            continue;
                        }

                        figure.AddLine(current, next);
                        current = next;
                        continue;
                    case 3:
                        break;
                    default:
                        continue;
                }

                // For a curve, coordinates holds the two control points and then the end point;
                // the pen becomes the end so the following line starts there.
                System.Drawing.PointF end = new System.Drawing.PointF(coordinates[4], coordinates[5]);
                BezierNode curve = new BezierNode(current, new System.Drawing.PointF(coordinates[0], coordinates[1]), new System.Drawing.PointF(coordinates[2], coordinates[3]), end);
                current = end;
                figure.AddChild(curve);
            }

            return figure;
        }
    }
}

[global::LabelAttribute]
internal sealed class ReservedDescriptor
{
    public ReservedDescriptor()
        : base()
    {
    }
}

/// <summary>
/// Registers the Psd format: CanLoad reports a match when PsdHeader.Read returns a header from the
/// stream, and CreateInstance returns a new loader on each call.
/// </summary>
[global::LabelAttribute]
internal sealed class PsdLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public PsdLoaderDescriptor()
        : base()
    {
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Psd;
        }
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new PsdImageLoader4();
    }

    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        return PsdHeader.Read(stream) != null;
    }
}
