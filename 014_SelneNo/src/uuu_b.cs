/// <summary>
/// Holds several small, unrelated helpers. One serializer writes a gradient as a presence flag
/// followed by its fields in a fixed order and reads them back in the same order. A raster visitor
/// scans pixel regions for the lowest and rightmost pixel that differs from an inherited value,
/// merging results across calls until Finish resets them. Three converters map CSS enum values to
/// and from string-table entries, and a numeric range supports remapping and clamping. A render
/// state keeps drawing attributes and lazily rebuilds its cached pen, brush, font and base
/// transform after the inputs they depend on change.
/// </summary>
internal sealed class CmxGradientSerializer : ISerializer {
    public CmxGradientSerializer() {}

    /// <summary>
    /// Writes a one-byte presence flag, then each field in a fixed order. Deserialize must read the
    /// same fields in the same order and at the same widths. Both array fields go through the
    /// registry's serializers for their array types, so their layout is whatever those serializers
    /// write.
    /// </summary>
    public void Serialize(object value, System.IO.BinaryWriter writer) {
        writer.Write(value != null);
        if(value == null) {
            return;
        }
        // A non-null value of any other type throws InvalidCastException here.
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient gradient = (SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient)value;
        writer.Write(gradient.Angle);
        writer.Write(gradient.CenterXOffset);
        writer.Write(gradient.CenterYOffset);
        SerializerRegistry2.ResolveSerializer(typeof(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[])).Serialize(gradient.Colors, writer);
        writer.Write(gradient.EdgeOffset);
        writer.Write(gradient.Mode);
        SerializerRegistry2.ResolveSerializer(typeof(float[])).Serialize(gradient.Offsets, writer);
        writer.Write(gradient.RateMethod);
        writer.Write(gradient.RateValue);
        writer.Write(gradient.Screen);
        writer.Write(gradient.Steps);
        // The enum is stored as its int value. Deserialize casts it back without validation, so a
        // value with no named member survives the round trip as-is.
        writer.Write((int)gradient.Type);
    }

    /// <summary>
    /// Reads fields back in the order Serialize wrote them. Each read width must match the property
    /// type picked by the writer overload (Angle as Single, the centre offsets as UInt32, the rest
    /// as UInt16). Changing a property's type shifts every later field.
    /// </summary>
    public object Deserialize(System.IO.BinaryReader reader) {
        // A false flag means Serialize wrote only this byte for a null gradient.
        if(!reader.ReadBoolean()) {
            return null;
        }
        float angle = reader.ReadSingle();
        uint centerXOffset = reader.ReadUInt32();
        uint centerYOffset = reader.ReadUInt32();
        SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[] colors = (SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[])SerializerRegistry2.ResolveSerializer(typeof(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[])).Deserialize(reader);
        ushort edgeOffset = reader.ReadUInt16();
        ushort mode = reader.ReadUInt16();
        float[] offsets = (float[])SerializerRegistry2.ResolveSerializer(typeof(float[])).Deserialize(reader);
        ushort rateMethod = reader.ReadUInt16();
        ushort rateValue = reader.ReadUInt16();
        ushort screen = reader.ReadUInt16();
        ushort steps = reader.ReadUInt16();
        SelneNo.FileFormats.Cmx.ObjectModel.Enums.GradientTypes type = (SelneNo.FileFormats.Cmx.ObjectModel.Enums.GradientTypes)reader.ReadInt32();
        return new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient() {
            Angle = angle, CenterXOffset = centerXOffset, CenterYOffset = centerYOffset, Colors = colors, EdgeOffset = edgeOffset, Mode = mode, Offsets = offsets, RateMethod = rateMethod, RateValue = rateValue, Screen = screen, Steps = steps, Type = type
        };
    }
}

/// <summary>
/// Accumulates, in absolute image coordinates, the lowest row and rightmost column holding a pixel
/// whose ARGB value differs from the inherited offset value. Both fields start at -1 ("nothing
/// found") and only grow across ProcessRegion calls.
/// </summary>
internal sealed class ContentBoundsTracker : RasterVisitorBase {
    private int bottom = -1;
    private int right = -1;

    internal ContentBoundsTracker(SelneNo.RasterImage image, int offset) : base(image, offset) {}

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool HasBounds() {
        return bottom != -1 && !(right == -1);
    }

    /// <summary>
    /// Returns -1 until some region has produced a content pixel, and again after Finish.
    /// </summary>
    internal int GetBottom() {
        return bottom;
    }

    internal int GetRight() {
        return right;
    }

    /// <summary>
    /// Scans one region bottom-up for the lowest content row, then searches above it for content
    /// further right, and merges both into the running maximums. A region is skipped when known
    /// bounds already cover it. For example, with right = 100 and bottom = 50, a region whose Right
    /// is 80 and Bottom is 40 returns at once without loading pixels.
    /// </summary>
    public override void ProcessRegion(SelneNo.Rectangle region) {
        if(HasBounds() && region.Right <= right && region.Bottom <= bottom) {
            return;
        }
        int lastColumn, row, lastRow, column, scanColumn, firstRow;
        // The pixels are row-major with the region width as stride, so local (column, row) sits at
        // column + row * stride.
        int[] pixels = image.LoadArgb32Pixels(region);
        int maxColumn = (region.Width - 1);
        firstRow = 0;
        lastRow = -1;
        lastColumn = -1;
        row = (region.Height - 1);
        int stride = region.Width;
        int absoluteColumn;
        bool found;
        int absoluteBottom, absoluteRight;
        // The early return above leaves only regions with no bounds yet or reaching below the
        // current bottom or right of the current right edge, so the bottom row is always searched.
        // Rows above the known bottom are already covered when the region stays within the
        // right edge. For example, bottom = 50 and region.Top = 40 give firstRow = 10, so
        // local rows 0 to 9 are not scanned.
        if(HasBounds() && region.Right <= right && region.Top < bottom) {
            int skippedRows = (bottom - region.Top);
            firstRow = firstRow + skippedRows;
        }
        // The first pass walks rows from the bottom up, and each row from right to left. The first
        // differing pixel stops the search, so lastRow is the lowest content row. lastColumn is
        // only the rightmost pixel in that one row.
        while(row >= firstRow) {
            for(column = maxColumn; column >= 0; column--) {
                if(pixels[column + row * stride] != offset) {
                    lastRow = row;
                    lastColumn = column;
                    break;
                }
            }
            if(lastRow != -1 || lastColumn != -1) {
                break;
            }
            row--;
        }
        // lastRow and lastColumn are always set together in the loop above, so exactly one of them
        // being -1 is treated as an inconsistent state.
        if(lastColumn == -1 || lastRow == -1) {
            if(lastRow != lastColumn) {
                throw new System.ArithmeticException(StringTable.GetString(1522711714));
            }
        }
        // The second pass looks for content right of lastColumn in rows at or above lastRow. Rows
        // below lastRow are already known to be empty. The pass is skipped when content sits only
        // in local row 0, or when the region does not extend past the known right edge.
        if(lastColumn != -1 && lastRow > 0) {
            if(!HasBounds() || region.Right > right) {
                absoluteColumn = lastColumn + region.X;
                // Columns up to the known right edge need no rescan. For example, right = 120,
                // region.X = 100 and lastColumn = 5 give absoluteColumn = 105, so lastColumn
                // becomes 20 (absolute 120) and only local columns 21 and above are scanned.
                if(HasBounds() && absoluteColumn < right) {
                    lastColumn = lastColumn + (right - absoluteColumn);
                }
                found = false;
                // Columns run from the region's right edge leftwards, and each column from lastRow
                // up to row 0. The first hit is therefore the rightmost content column.
                for(scanColumn = maxColumn; scanColumn > lastColumn; scanColumn--) {
                    row = lastRow;
                    for(; row >= 0; row--) {
                        if(pixels[scanColumn + row * stride] != offset) {
                            lastColumn = scanColumn;
                            found = true;
                            break;
                        }
                    }
                    if(found) {
                        break;
                    }
                }
            }
        }
        // Converts to absolute coordinates and keeps the maxima. For example, lastRow 7 in a
        // region at Y = 30 gives 37, which replaces bottom only if bottom is -1 or smaller. If the
        // second pass found nothing after the shift at the earlier step, absoluteRight equals the
        // current right, which is left unchanged.
        if(lastColumn >= 0 && lastRow >= 0) {
            absoluteBottom = lastRow + region.Y;
            if(bottom == -1 || bottom < absoluteBottom) {
                bottom = absoluteBottom;
            }
            absoluteRight = lastColumn + region.X;
            if(right == -1 || right < absoluteRight) {
                right = absoluteRight;
            }
        }
    }

    /// <summary>
    /// Returns both fields to the -1 sentinel, so the next run starts with no bounds and no region
    /// is skipped.
    /// </summary>
    internal override void Finish() {
        bottom = -1;
        right = -1;
    }
}

/// <summary>
/// Wraps chunk bytes in a raw record without parsing them. GetCount returns a fixed value.
/// </summary>
[LabelAttribute]
internal sealed class BlockReaderFactory : IChunkReader2 {

    public BlockReaderFactory() {}

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount() {
        return 1061;
    }

    public BinaryRecord ReadChunk(byte[] data) {
        RawDataRecord2 record = new RawDataRecord2();
        // Input shorter than 16 bytes is rejected, and the still-empty record is attached to the
        // exception. A null array throws NullReferenceException on the Length access.
        if(data.Length < 16) {
            throw new PsdFormatException(StringTable.GetString(1522748838), (BinaryRecord)record);
        }
        record.Data = data;
        return record;
    }
}

internal sealed class HeaderRecord {
    public short ShortValue1;
    public short ShortValue2;
    public int IntValue1;
    public int IntValue2;
    public BytePair2 Pair;
    public int IntValue3;

    public HeaderRecord() {}
}

/// <summary>
/// Mutable holder of style fields. The state flags are reachable only through the get and set
/// methods.
/// </summary>
internal sealed class StyleState {
    public AlphaMode Outline;
    public bool HasOutline;
    public ImageKind Kind;
    public bool Option1;
    public bool Option2;
    public CompressionKind2 Shadow;
    public bool HasShadow;
    public byte ShadowDepth;
    public bool HasBlur;
    public byte BlurRadius;
    public byte Intensity;
    public ColorKind2 ColorKind;
    public bool Option3;
    private int stateFlags;

    public StyleState() {}

    public int GetStateFlags() {
        return stateFlags;
    }

    public void SetStateFlags(int flags) {
        stateFlags = flags;
    }
}

/// <summary>
/// Maps the five underline positions to string-table entries, and TryParse maps those same entries
/// back. Adding an enum member requires a case in both methods.
/// </summary>
internal sealed class TextUnderlinePositionConverter : EnumConverterBase<Aspose.Css.Model.Type.TextUnderlinePosition> {

    public TextUnderlinePositionConverter() {}

    public override string ToString(Aspose.Css.Model.Type.TextUnderlinePosition value) {
        switch(value) {
            case Aspose.Css.Model.Type.TextUnderlinePosition.Auto:
                return StringTable.GetString(1522926965);
            case Aspose.Css.Model.Type.TextUnderlinePosition.Alphabetic:
                return StringTable.GetString(1522927101);
            case Aspose.Css.Model.Type.TextUnderlinePosition.Below:
                return StringTable.GetString(1522926103);
            case Aspose.Css.Model.Type.TextUnderlinePosition.Left:
                return StringTable.GetString(1522928303);
            case Aspose.Css.Model.Type.TextUnderlinePosition.Right:
                return StringTable.GetString(1522928272);
            default:
                // Any value outside the five named members throws ArgumentException.
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.TextUnderlinePosition value) {
        // ToLower uses the current culture, and a null text throws NullReferenceException here.
        // Each comparison that follows is an exact ordinal string equality against the lowercased
        // input.
        string lower = text.ToLower();
        if(lower == StringTable.GetString(1522926965)) {
            value = Aspose.Css.Model.Type.TextUnderlinePosition.Auto;
            return true;
        }
        if(lower == StringTable.GetString(1522927101)) {
            value = Aspose.Css.Model.Type.TextUnderlinePosition.Alphabetic;
            return true;
        }
        if(lower == StringTable.GetString(1522926103)) {
            value = Aspose.Css.Model.Type.TextUnderlinePosition.Below;
            return true;
        }
        if(lower == StringTable.GetString(1522928303)) {
            value = Aspose.Css.Model.Type.TextUnderlinePosition.Left;
            return true;
        }
        if(lower == StringTable.GetString(1522928272)) {
            value = Aspose.Css.Model.Type.TextUnderlinePosition.Right;
            return true;
        }
        // Unmatched text throws ArgumentException; no path through this method returns false.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}

/// <summary>
/// Covers sixteen margin-box members in both directions, using the same pattern as the underline
/// converter. TryParse tests the entries in the same order as the switch, and the first match wins.
/// </summary>
internal sealed class MarginBoxConverter : EnumConverterBase<Aspose.Css.Model.Type.MarginBox> {

    public MarginBoxConverter() {}

    public override string ToString(Aspose.Css.Model.Type.MarginBox value) {
        switch(value) {
            case Aspose.Css.Model.Type.MarginBox.TopLeftCorner:
                return StringTable.GetString(1522940676);
            case Aspose.Css.Model.Type.MarginBox.TopLeft:
                return StringTable.GetString(1522940925);
            case Aspose.Css.Model.Type.MarginBox.TopCenter:
                return StringTable.GetString(1522940909);
            case Aspose.Css.Model.Type.MarginBox.TopRight:
                return StringTable.GetString(1522940895);
            case Aspose.Css.Model.Type.MarginBox.TopRightCorner:
                return StringTable.GetString(1522940878);
            case Aspose.Css.Model.Type.MarginBox.BottomLeftCorner:
                return StringTable.GetString(1522940838);
            case Aspose.Css.Model.Type.MarginBox.BottomLeft:
                return StringTable.GetString(1522940824);
            case Aspose.Css.Model.Type.MarginBox.BottomCenter:
                return StringTable.GetString(1522940533);
            case Aspose.Css.Model.Type.MarginBox.BottomRight:
                return StringTable.GetString(1522940512);
            case Aspose.Css.Model.Type.MarginBox.BottomRightCorner:
                return StringTable.GetString(1522940508);
            case Aspose.Css.Model.Type.MarginBox.LeftTop:
                return StringTable.GetString(1522940465);
            case Aspose.Css.Model.Type.MarginBox.LeftMiddle:
                return StringTable.GetString(1522940449);
            case Aspose.Css.Model.Type.MarginBox.LeftBottom:
                return StringTable.GetString(1522940434);
            case Aspose.Css.Model.Type.MarginBox.RightTop:
                return StringTable.GetString(1522940431);
            case Aspose.Css.Model.Type.MarginBox.RightMiddle:
                return StringTable.GetString(1522940670);
            case Aspose.Css.Model.Type.MarginBox.RightBottom:
                return StringTable.GetString(1522940650);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.MarginBox value) {
        // Lowercases with the current culture before comparing. A null text throws before any
        // entry is tested.
        string lower = text.ToLower();
        if(lower == StringTable.GetString(1522940676)) {
            value = Aspose.Css.Model.Type.MarginBox.TopLeftCorner;
            return true;
        }
        if(lower == StringTable.GetString(1522940925)) {
            value = Aspose.Css.Model.Type.MarginBox.TopLeft;
            return true;
        }
        if(lower == StringTable.GetString(1522940909)) {
            value = Aspose.Css.Model.Type.MarginBox.TopCenter;
            return true;
        }
        if(lower == StringTable.GetString(1522940895)) {
            value = Aspose.Css.Model.Type.MarginBox.TopRight;
            return true;
        }
        if(lower == StringTable.GetString(1522940878)) {
            value = Aspose.Css.Model.Type.MarginBox.TopRightCorner;
            return true;
        }
        if(lower == StringTable.GetString(1522940838)) {
            value = Aspose.Css.Model.Type.MarginBox.BottomLeftCorner;
            return true;
        }
        if(lower == StringTable.GetString(1522940824)) {
            value = Aspose.Css.Model.Type.MarginBox.BottomLeft;
            return true;
        }
        if(lower == StringTable.GetString(1522940533)) {
            value = Aspose.Css.Model.Type.MarginBox.BottomCenter;
            return true;
        }
        if(lower == StringTable.GetString(1522940512)) {
            value = Aspose.Css.Model.Type.MarginBox.BottomRight;
            return true;
        }
        if(lower == StringTable.GetString(1522940508)) {
            value = Aspose.Css.Model.Type.MarginBox.BottomRightCorner;
            return true;
        }
        if(lower == StringTable.GetString(1522940465)) {
            value = Aspose.Css.Model.Type.MarginBox.LeftTop;
            return true;
        }
        if(lower == StringTable.GetString(1522940449)) {
            value = Aspose.Css.Model.Type.MarginBox.LeftMiddle;
            return true;
        }
        if(lower == StringTable.GetString(1522940434)) {
            value = Aspose.Css.Model.Type.MarginBox.LeftBottom;
            return true;
        }
        if(lower == StringTable.GetString(1522940431)) {
            value = Aspose.Css.Model.Type.MarginBox.RightTop;
            return true;
        }
        if(lower == StringTable.GetString(1522940670)) {
            value = Aspose.Css.Model.Type.MarginBox.RightMiddle;
            return true;
        }
        if(lower == StringTable.GetString(1522940650)) {
            value = Aspose.Css.Model.Type.MarginBox.RightBottom;
            return true;
        }
        // Unmatched text throws ArgumentException rather than returning false.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}

/// <summary>
/// Maps the five decoration styles to and from string-table entries. Unknown values throw in
/// ToString, and unknown text throws in TryParse.
/// </summary>
internal sealed class TextDecorationStyleConverter : EnumConverterBase<Aspose.Css.Model.Type.TextDecorationStyle> {

    public TextDecorationStyleConverter() {}

    public override string ToString(Aspose.Css.Model.Type.TextDecorationStyle value) {
        switch(value) {
            case Aspose.Css.Model.Type.TextDecorationStyle.Dashed:
                return StringTable.GetString(1522927612);
            case Aspose.Css.Model.Type.TextDecorationStyle.Dotted:
                return StringTable.GetString(1522927587);
            case Aspose.Css.Model.Type.TextDecorationStyle.Double:
                return StringTable.GetString(1522927574);
            case Aspose.Css.Model.Type.TextDecorationStyle.Solid:
                return StringTable.GetString(1522927511);
            case Aspose.Css.Model.Type.TextDecorationStyle.Wavy:
                return StringTable.GetString(1522938039);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Aspose.Css.Model.Type.TextDecorationStyle value) {
        string lower = text.ToLower();
        if(lower == StringTable.GetString(1522927612)) {
            value = Aspose.Css.Model.Type.TextDecorationStyle.Dashed;
            return true;
        }
        if(lower == StringTable.GetString(1522927587)) {
            value = Aspose.Css.Model.Type.TextDecorationStyle.Dotted;
            return true;
        }
        if(lower == StringTable.GetString(1522927574)) {
            value = Aspose.Css.Model.Type.TextDecorationStyle.Double;
            return true;
        }
        if(lower == StringTable.GetString(1522927511)) {
            value = Aspose.Css.Model.Type.TextDecorationStyle.Solid;
            return true;
        }
        if(lower == StringTable.GetString(1522938039)) {
            value = Aspose.Css.Model.Type.TextDecorationStyle.Wavy;
            return true;
        }
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}

internal sealed class PlaceholderRecord {
    public PlaceholderRecord() {}
}

/// <summary>
/// Immutable numeric interval with Min strictly below Max, so Span is always positive and Remap
/// never divides by zero.
/// </summary>
internal sealed class ValueRange {
    public readonly double Max;
    public readonly double Min;

    public ValueRange(double min, double max) {
        // Equal bounds such as (5, 5) are rejected along with reversed ones.
        if(min >= max) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522891291), StringTable.GetString(1522891276));
        }
        Min = min;
        Max = max;
    }

    public double Span() {
        return Max - Min;
    }

    /// <summary>
    /// Each call returns a new instance.
    /// </summary>
    public static ValueRange ByteRange() {
        return new ValueRange(0, 255);
    }

    public static ValueRange UnitRange() {
        return new ValueRange(0.0, 1);
    }

    /// <summary>
    /// Linear mapping between intervals. For example, 51 from ByteRange to UnitRange gives ratio 51
    /// / 255 = 0.2, and the result is 0 + 1 * 0.2 = 0.2.
    /// </summary>
    public static double Remap(double value, ValueRange source, ValueRange target) {
        if(source == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522891476));
        }
        if(target == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522891481));
        }
        // Values outside the source range throw rather than extrapolating; callers can pass them
        // through Clamp first.
        if(!source.Contains(value)) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522891458));
        }
        double ratio = ((value - source.Min) / source.Span());
        return target.Min + target.Span() * ratio;
    }

    /// <summary>
    /// Inclusive at both ends, so Min and Max themselves are contained.
    /// </summary>
    public bool Contains(double value) {
        return value >= Min && value <= Max;
    }

    /// <summary>
    /// Out-of-range values snap to the nearer bound. With ByteRange, -3 gives 0 and 300 gives 255.
    /// </summary>
    public double Clamp(double value) {
        if(Contains(value)) {
            return value;
        }
        if(value < Min) {
            return Min;
        }
        return Max;
    }
}

/// <summary>
/// Reads four corner measures from a CSS value in one of three cases. The specific shared value in
/// the if-test yields root with four Auto corners. Code 26 yields four lengths, flagged derived for
/// a CompositeDescriptor and plain otherwise. Any other value leaves every flag false and every
/// corner null.
/// </summary>
internal sealed class BoundsDescriptor : StyleValueBase {
    private bool isRoot = false;
    private bool isPlain = false;
    private bool isDerived = false;
    private CssMeasure topLeft;
    private CssMeasure topRight;
    private CssMeasure bottomLeft;
    private CssMeasure bottomRight;

    /// <summary>
    /// Private, so Create is the only way in. The base constructor runs first, so GetValue is
    /// available for the checks below.
    /// </summary>
    private BoundsDescriptor(ValueCodeBase value) : base(value) {
        // The match is by reference identity, so an equal but different instance falls through to
        // the code check.
        if(object.ReferenceEquals(value, CssValues.CssValueSet.auad)) {
            isRoot = true;
            topLeft = CssLength.Auto();
            topRight = CssLength.Auto();
            bottomLeft = CssLength.Auto();
            bottomRight = CssLength.Auto();
            return;
        }
        if(((TypedRecord)GetValue()).GetCode2() == (short)26) {
            if(value is CompositeDescriptor) {
                isDerived = true;
            } else {
                isPlain = true;
            }
            // The four arguments are taken in the order zez, zfa, zfb, zfc and assigned to
            // top-left, top-right, bottom-left and bottom-right.
            aoc arguments = ((QuadArgumentNode)GetValue()).CreateValue();
            topLeft = CssLength.Create((ValueCodeBase)arguments.zez());
            topRight = CssLength.Create((ValueCodeBase)arguments.zfa());
            bottomLeft = CssLength.Create((ValueCodeBase)arguments.zfb());
            bottomRight = CssLength.Create((ValueCodeBase)arguments.zfc());
        }
    }

    internal static BoundsDescriptor Create(ValueCodeBase value) {
        return new BoundsDescriptor(value);
    }

    /// <summary>
    /// These getters return null when neither case in the constructor matched.
    /// </summary>
    public CssMeasure GetTopLeft() {
        return topLeft;
    }

    public CssMeasure GetTopRight() {
        return topRight;
    }

    public CssMeasure GetBottomLeft() {
        return bottomLeft;
    }

    public CssMeasure GetBottomRight() {
        return bottomRight;
    }

    public bool IsDerived() {
        return isDerived;
    }

    public bool IsPlain() {
        return isPlain;
    }

    public bool IsRoot() {
        return isRoot;
    }
}

/// <summary>
/// Current drawing state for one renderer. The pen, brush (drawCache), font and base transform are
/// caches that are rebuilt on first use while null, and setters that change their inputs clear
/// them. Clone copies the mutable transforms and clip region so copies can be changed
/// independently.
/// </summary>
internal sealed class RenderState2 {
    private readonly VectorRenderer3 renderer;
    /// <summary>
    /// Logical window bounds. Location and size are set separately, and the sizing modes 7 and 8
    /// map them onto the renderer's bounds.
    /// </summary>
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
    private MapMode anchorMode;
    private TextAlignment sizingMode;
    private ArgbColor primaryColor;
    private ArgbColor secondaryColor;
    private PolyFillMode flipFlags;
    private int charSpacing;
    private FillRuleMode fillRule;
    private vz blendMode;
    private hgq textureKind;
    private mrl pathMode;
    private dak dashStyle;
    private sg unitKind;
    private grc gradientKind;
    private hvb wrapMode;
    private ahk alignment;
    private int lineCount;
    private int columnCount;
    private Transform2D userTransform;
    /// <summary>
    /// Built on first use from sizingMode. SetSizingMode, SetSize, SetLocation and SetReferenceSize
    /// do not rebuild it, so UpdateBaseTransform must be called after them for the change to take
    /// effect.
    /// </summary>
    private Transform2D baseTransform;
    private System.Drawing.Region clipRegion;
    private PenStyle3 penStyle;
    private BrushRecord brushRecord;
    private FontDescriptor fontDescriptor;
    /// <summary>
    /// Cached pen. While null, GetBrush rebuilds it from penStyle and the effective color.
    /// </summary>
    private PenStyle2 pen;
    /// <summary>
    /// Cached brush. While null, GetDrawCache rebuilds it from brushRecord.
    /// </summary>
    private BrushBase drawCache;
    private TextFont font;
    /// <summary>
    /// Stored squared by ToSquareSize, and read only by sizing mode 7.
    /// </summary>
    private System.Drawing.SizeF referenceSize = System.Drawing.SizeF.Empty;
    /// <summary>
    /// Set only by SetSize, and cleared by Reset and SetSizingMode. Mode 7 falls back to a fixed
    /// scale while it is false.
    /// </summary>
    private bool hasSize;

    /// <summary>
    /// Reset fills in defaults but leaves baseTransform null, so it is computed on the first
    /// GetTransform call.
    /// </summary>
    internal RenderState2(VectorRenderer3 renderer) {
        this.renderer = renderer;
        Reset();
    }

    /// <summary>
    /// Adds charSpacing once per character to the width only. For example, a width of 40 for 5
    /// characters with spacing 2 gives 50, and the height is unchanged.
    /// </summary>
    public System.Drawing.SizeF MeasureString(string text) {
        System.Drawing.SizeF size = GetFont().akev(text);
        return new System.Drawing.SizeF(size.Width + text.Length * charSpacing, size.Height);
    }

    /// <summary>
    /// Makes the command at index current according to its tag. A pen style clears the cached pen,
    /// a brush record clears the cached brush, and a font descriptor clears the cached font. Tags
    /// 4, 10 and 11 are accepted with no effect, and any other tag throws.
    /// </summary>
    internal void ApplyElement(int index) {
        IVersionedItem item = renderer.GetCommands()[index];
        if(item == null) {
            throw new System.InvalidOperationException(string.Format(StringTable.GetString(1522542418), index, index));
        }
        switch(item.GetTag()) {
            case (FontKind)2:
                penStyle = (PenStyle3)item;
                pen = null;
                return;
            case (FontKind)1:
                brushRecord = (BrushRecord)item;
                InvalidateBrush();
                return;
            case (FontKind)6:
                fontDescriptor = (FontDescriptor)item;
                font = null;
                return;
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1522542374));
            case (FontKind)4:
            case (FontKind)10:
            case (FontKind)11:
                return;
        }
    }

    /// <summary>
    /// Replaces only the origin and keeps the current width and height.
    /// </summary>
    internal void SetLocation(System.Drawing.PointF location) {
        bounds = new System.Drawing.RectangleF(location.X, location.Y, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Keeps the origin and marks the size as explicitly set for sizing mode 7.
    /// </summary>
    internal void SetSize(System.Drawing.SizeF size) {
        bounds = new System.Drawing.RectangleF(bounds.X, bounds.Y, size.Width, size.Height);
        hasSize = true;
    }

    internal void SetReferenceSize(System.Drawing.SizeF size) {
        referenceSize = ToSquareSize(size);
    }

    /// <summary>
    /// MemberwiseClone shares every reference field, including cached pen, brush and font. The two
    /// transforms and the clip region are copied because ApplyTransform modes 2 and 3 mutate
    /// userTransform in place, and that mutation would otherwise show in both states.
    /// </summary>
    internal RenderState2 Clone() {
        RenderState2 copy = (RenderState2)MemberwiseClone();
        if(userTransform != (Transform2D)null) {
            copy.userTransform = userTransform.Clone();
        }
        if(baseTransform != (Transform2D)null) {
            copy.baseTransform = baseTransform.Clone();
        }
        if(clipRegion != null) {
            copy.clipRegion = clipRegion.Clone();
        }
        return copy;
    }

    /// <summary>
    /// Reads bits 2 and 4 of flipFlags. A masked value of 2 gives the full width and 6 gives half,
    /// while 0 and 4 give 0. For a width of 80 these are 80, 40 and 0.
    /// </summary>
    private float GetHorizontalOffset(System.Drawing.SizeF size) {
        switch(((PolyFillMode)6 & flipFlags)) {
            case (PolyFillMode)2:
                return size.Width;
            case (PolyFillMode)6:
                return size.Width / 2f;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Reads bits 8 and 16. A masked 0 gives akek, 8 gives akel negated, and 16 or 24 give 0.
    /// </summary>
    private float GetVerticalOffset(TextFont textFont) {
        switch(((PolyFillMode)24 & flipFlags)) {
            case (PolyFillMode)0:
                return textFont.akek();
            case (PolyFillMode)8:
                return -textFont.akel();
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Offsets the current transform by the alignment offsets, then moves any negative sign on the
    /// diagonal elements (0 and 3) onto points[0], which is overwritten in the caller's array. For
    /// example, elements (-2, 0, 0, 3, -10, -5) give signs (-1, 1, -1, 1): the diagonal becomes 2
    /// and 3, the X translation becomes 10, and Y stays -5 because that axis is not mirrored. The
    /// result is then rotated about the point by the negated font spacing.
    /// </summary>
    internal Transform2D ComputeMirroredTransform(System.Drawing.PointF[] points, System.Drawing.SizeF size, TextFont textFont) {
        Transform2D transform = GetTransform().Clone();
        transform.Translate(-GetHorizontalOffset(size), System.Math.Sign(transform.ScaleY) * GetVerticalOffset(textFont), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        float[] elements = transform.ToArray();
        float[] signs = new float[]{System.Math.Sign(elements[0]), System.Math.Sign(elements[3]), System.Math.Sign(elements[4]), System.Math.Sign(elements[5])};
        // The translation sign is kept only for an axis whose scale was negative; otherwise its
        // multiplier is forced to 1.
        signs[2] = signs[0] < 0f ? signs[2] : 1f;
        signs[3] = signs[1] < 0f ? signs[3] : 1f;
        points[0] = new System.Drawing.PointF(signs[0] * points[0].X, signs[1] * points[0].Y);
        transform = new Transform2D(signs[0] * elements[0], elements[1], elements[2], signs[1] * elements[3], signs[2] * elements[4], signs[3] * elements[5]);
        transform.RotateAt(-fontDescriptor.GetSpacing() * System.Math.Sign(points[0].Y), new System.Drawing.PointF(points[0].X, points[0].Y - GetVerticalOffset(textFont)), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return transform;
    }

    /// <summary>
    /// Restores defaults. The pen is built from secondaryColor with round caps and joins, and the
    /// brush from primaryColor. Once either cache is cleared, the pen is rebuilt from penStyle
    /// instead.
    /// </summary>
    private void Reset() {
        bounds = DrawingFileReader.DefaultBounds;
        anchorMode = (MapMode)2;
        sizingMode = (TextAlignment)8;
        primaryColor = ArgbColor.ckbi;
        secondaryColor = ArgbColor.ColorFF000000;
        flipFlags = 0;
        charSpacing = 0;
        fillRule = FillRuleMode.Alternate;
        blendMode = (vz)1;
        textureKind = (hgq)13;
        pathMode = (mrl)3;
        dashStyle = (dak)0;
        unitKind = (sg)1;
        gradientKind = (grc)0;
        wrapMode = (hvb)0;
        alignment = (ahk)0;
        lineCount = 4;
        columnCount = 1;
        userTransform = new Transform2D();
        clipRegion = null;
        penStyle = new PenStyle3();
        brushRecord = new BrushRecord();
        fontDescriptor = new FontDescriptor();
        pen = new PenStyle2(secondaryColor);
        pen.SetStartCap(System.Drawing.Drawing2D.LineCap.Round);
        pen.SetEndCap(System.Drawing.Drawing2D.LineCap.Round);
        pen.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Round);
        drawCache = new SolidBrushHolder(primaryColor);
        font = FontFactory2.bajj().qky(StringTable.GetString(1523014845), 12f, System.Drawing.FontStyle.Regular);
        referenceSize = DrawingFileReader.GetDefaultPageSize();
        hasSize = false;
    }

    /// <summary>
    /// For brush style 2, the background follows the anchor mode: primaryColor when the mode is 2,
    /// otherwise the Color00000000 value. The cached brush is always dropped.
    /// </summary>
    private void InvalidateBrush() {
        if(brushRecord != null && brushRecord.GetBrushStyle() == (sf)2) {
            brushRecord.SetBackColor(GetAnchorMode() == (MapMode)2 ? primaryColor : ArgbColor.Color00000000);
        }
        drawCache = null;
    }

    /// <summary>
    /// Returns null when textureKind is 11, so callers must handle a missing pen. Otherwise it
    /// creates the pen lazily with the effective color.
    /// </summary>
    internal PenStyle2 GetBrush() {
        if(textureKind == (hgq)11) {
            return null;
        }
        if(pen == null) {
            pen = penStyle.CreatePen(GetEffectiveColor());
        }
        return pen;
    }

    internal BrushBase GetDrawCache() {
        if(drawCache == null) {
            drawCache = brushRecord.CreateBrush(GetBrushTransform());
        }
        return drawCache;
    }

    /// <summary>
    /// Builds a new, uncached brush from another command. That command must be a BrushRecord, or
    /// the cast throws.
    /// </summary>
    internal BrushBase GetDrawCacheAt(int index) {
        return ((BrushRecord)renderer.GetCommands()[index]).CreateBrush(GetBrushTransform());
    }

    /// <summary>
    /// For metafile kind 2, the brush is scaled by DPI / 96, so 144 DPI gives 1.5. Otherwise it
    /// undoes the current scale, so a ScaleX of 0.5 gives 2.
    /// </summary>
    private Transform2D GetBrushTransform() {
        Transform2D transform = new Transform2D();
        if(renderer.GetContext().GetFormatKind() == (MetafileKind)2) {
            float scale = renderer.GetContext().GetHorizontalDpi() / 96f;
            transform.Scale(scale, scale, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        } else {
            transform.Scale(1f / GetTransform().ScaleX, 1f / GetTransform().ScaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }
        return transform;
    }

    internal FontDescriptor GetTextStyle() {
        return fontDescriptor;
    }

    internal TextFont GetFont() {
        if(font == null) {
            font = fontDescriptor.CreateFont();
        }
        return font;
    }

    internal System.Drawing.RectangleF GetBounds() {
        return bounds;
    }

    /// <summary>
    /// Anchor mode 1 yields the primary color rebuilt with 0 as its first constructor argument;
    /// every other mode yields primaryColor unchanged.
    /// </summary>
    internal ArgbColor GetEffectiveColor() {
        if(anchorMode == (MapMode)1) {
            return new ArgbColor(0, primaryColor);
        }
        return primaryColor;
    }

    /// <summary>
    /// Both the pen and the brush derive from the primary color, so both caches are cleared.
    /// </summary>
    internal void SetPrimaryColor(ArgbColor color) {
        primaryColor = color;
        pen = null;
        InvalidateBrush();
    }

    internal MapMode GetAnchorMode() {
        return anchorMode;
    }

    /// <summary>
    /// The effective color and the style-2 background depend on this mode, so the pen and brush are
    /// cleared.
    /// </summary>
    internal void SetAnchorMode(MapMode mode) {
        anchorMode = mode;
        pen = null;
        InvalidateBrush();
    }

    internal ArgbColor GetSecondaryColor() {
        return secondaryColor;
    }

    /// <summary>
    /// The cached pen is not cleared here, even though Reset built it from this color.
    /// </summary>
    internal void SetSecondaryColor(ArgbColor color) {
        secondaryColor = color;
    }

    internal PolyFillMode GetFlipFlags() {
        return flipFlags;
    }

    internal void SetFlipFlags(PolyFillMode flags) {
        flipFlags = flags;
    }

    internal TextAlignment GetSizingMode() {
        return sizingMode;
    }

    /// <summary>
    /// Also resets the reference size and hasSize so mode 7 starts over. The base transform is not
    /// rebuilt.
    /// </summary>
    internal void SetSizingMode(TextAlignment mode) {
        sizingMode = mode;
        referenceSize = DrawingFileReader.GetDefaultPageSize();
        hasSize = false;
    }

    internal FillRuleMode GetFillRule() {
        return fillRule;
    }

    internal void SetFillRule(FillRuleMode rule) {
        fillRule = rule;
    }

    internal vz GetBlendMode() {
        return blendMode;
    }

    internal void SetBlendMode(vz mode) {
        blendMode = mode;
    }

    internal hgq GetTextureKind() {
        return textureKind;
    }

    /// <summary>
    /// The pen is cleared only on an actual change, because GetBrush checks for kind 11 before
    /// building.
    /// </summary>
    internal void SetTextureKind(hgq kind) {
        if(kind != textureKind) {
            textureKind = kind;
            pen = null;
        }
    }

    internal mrl GetPathMode() {
        return pathMode;
    }

    internal void SetPathMode(mrl mode) {
        pathMode = mode;
    }

    internal int GetCharSpacing() {
        return charSpacing;
    }

    internal void SetCharSpacing(int spacing) {
        charSpacing = spacing;
    }

    internal dak GetDashStyle() {
        return dashStyle;
    }

    internal void SetDashStyle(dak style) {
        dashStyle = style;
    }

    internal sg GetUnitKind() {
        return unitKind;
    }

    internal void SetUnitKind(sg kind) {
        unitKind = kind;
    }

    internal grc GetGradientKind() {
        return gradientKind;
    }

    internal void SetGradientKind(grc kind) {
        gradientKind = kind;
    }

    internal hvb GetWrapMode() {
        return wrapMode;
    }

    internal void SetWrapMode(hvb mode) {
        wrapMode = mode;
    }

    internal int GetLineCount() {
        return lineCount;
    }

    internal void SetLineCount(int count) {
        lineCount = count;
    }

    internal ahk GetAlignment() {
        return alignment;
    }

    internal void SetAlignment(ahk value) {
        alignment = value;
    }

    internal int GetColumnCount() {
        return columnCount;
    }

    internal void SetColumnCount(int count) {
        columnCount = count;
    }

    private Transform2D GetBaseTransform() {
        if(baseTransform == (Transform2D)null) {
            UpdateBaseTransform();
        }
        return baseTransform;
    }

    /// <summary>
    /// Modes 2 to 6 apply fixed scales that also negate Y, flipping the vertical axis. Mode 7
    /// scales uniformly when a size is set, and otherwise uses the mode-2 scale. Mode 8 maps the
    /// bounds onto the renderer bounds independently per axis. Mode 1 leaves the identity, and
    /// other modes throw.
    /// </summary>
    internal void UpdateBaseTransform() {
        baseTransform = new Transform2D();
        System.Drawing.RectangleF target;
        float scaleX, scaleY;
        switch(sizingMode) {
            case (TextAlignment)2:
                baseTransform.Scale(0.28346458f, -0.28346458f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)3:
                baseTransform.Scale(0.028346457f, -0.028346457f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)4:
                baseTransform.Scale(0.71999997f, -0.71999997f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)5:
                baseTransform.Scale(0.072000004f, -0.072000004f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)6:
                baseTransform.Scale(0.05f, -0.05f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)7:
                EnsureValidBounds();
                if(hasSize) {
                    // Squaring makes the scale uniform. For example, a size of (200, -100) becomes
                    // (100, -100), and a reference of (50, 50) gives scaleX 0.5 and scaleY -0.5.
                    System.Drawing.SizeF squareSize = ToSquareSize(bounds.Size);
                    scaleX = squareSize.Width == 0f ? 0f : referenceSize.Width / squareSize.Width;
                    scaleY = squareSize.Height == 0f ? 0f : referenceSize.Height / squareSize.Height;
                    target = renderer.GetBounds();
                    // With both steps prepended, points are scaled first and translated second, so
                    // x maps to (x - bounds.X) * scaleX + target.X.
                    baseTransform.Translate(-GetBounds().X * scaleX + target.X, -GetBounds().Y * scaleY + target.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    baseTransform.Scale(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    return ;
                }
                baseTransform.Scale(0.28346458f, -0.28346458f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (TextAlignment)8:
                EnsureValidBounds();
                target = renderer.GetBounds();
                // A zero window dimension gives a scale of 0 instead of dividing by zero. For
                // example, bounds (0, 0, 1000, 500) and target (10, 20, 200, 100) give 0.2 on both
                // axes, mapping (1000, 500) to (210, 120).
                scaleX = bounds.Width != 0f ? target.Width / bounds.Width : 0f;
                scaleY = bounds.Height != 0f ? target.Height / bounds.Height : 0f;
                baseTransform.Translate(-GetBounds().X * scaleX + target.X, -GetBounds().Y * scaleY + target.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                baseTransform.Scale(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1522542343));
            case (TextAlignment)1:
                return ;
        }
    }

    /// <summary>
    /// Checks only the renderer's bounds, because the mapping modes divide by the window size and
    /// multiply by the target size.
    /// </summary>
    private void EnsureValidBounds() {
        if(renderer.GetBounds().Width == 0f) {
            throw new System.InvalidOperationException(StringTable.GetString(1522542587));
        }
        if(renderer.GetBounds().Height == 0f) {
            throw new System.InvalidOperationException(StringTable.GetString(1522542554));
        }
    }

    /// <summary>
    /// Works on a copy so the cached base transform is never altered. Because userTransform is
    /// prepended, it applies to points before the base transform.
    /// </summary>
    internal Transform2D GetTransform() {
        Transform2D transform = GetBaseTransform().Clone();
        transform.Multiply(userTransform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return transform;
    }

    internal void SetUserTransform(Transform2D transform) {
        userTransform = transform;
    }

    /// <summary>
    /// Mode 1 resets to identity, 2 prepends, 3 appends, and 4 stores the given object itself, so
    /// later changes to it affect this state. Other modes are ignored.
    /// </summary>
    internal void ApplyTransform(Transform2D transform, akf mode) {
        switch(mode) {
            default:
                return ;
            case (akf)1:
                userTransform = new Transform2D();
                return ;
            case (akf)2:
                userTransform.Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                return ;
            case (akf)3:
                userTransform.Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Append);
                return ;
            case (akf)4:
                SetUserTransform(transform);
                return ;
        }
    }

    /// <summary>
    /// Keeps each sign but uses the smaller absolute side for both dimensions. For example, (-30,
    /// 20) becomes (-20, 20).
    /// </summary>
    private static System.Drawing.SizeF ToSquareSize(System.Drawing.SizeF size) {
        float width = System.Math.Abs(size.Width);
        float height = System.Math.Abs(size.Height);
        float side = width < height ? width : height;
        width = System.Math.Sign(size.Width) * side;
        height = System.Math.Sign(size.Height) * side;
        return new System.Drawing.SizeF(width, height);
    }

    /// <summary>
    /// Creates a parameterless Region when none exists; GDI+ makes that an infinite region. After
    /// this call, HasClipRegion reports true.
    /// </summary>
    internal System.Drawing.Region GetClipRegion() {
        if(clipRegion == null) {
            clipRegion = new System.Drawing.Region();
        }
        return clipRegion;
    }

    internal void SetClipRegion(System.Drawing.Region region) {
        clipRegion = region;
    }

    internal bool HasClipRegion() {
        return clipRegion != null;
    }
}
