/// <summary>
/// Resolves CSS text-align keywords against parent table context and text direction, and parses
/// keyword tokens through lookup tables. Reads and writes WMF BitBlt records, and models several
/// CAD objects, including a gradient block read field by field from a byte buffer. Moves ARGB
/// pixels between caller arrays, a backing raster and pixel loaders. Decodes delta-coded
/// premultiplied pixels whose per-channel running sums persist across calls until a row starts. The
/// classes do not call one another; each plugs into its framework by overriding base members.
/// </summary>
internal sealed class TextAlignResolver : NamedValueReader {
    /// <summary>
    /// Maps keyword text to shared catalog instances. It is filled once by the static constructor,
    /// and GetLookup hands out this same instance to every caller.
    /// </summary>
    private static Registry<ValueBase> lookup;
    static TextAlignResolver() {
        lookup = new Registry<ValueBase>();
        lookup.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        lookup.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        lookup.Add(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        lookup.Add(StringDecoder.DecodeString(312700286), ValueCatalog.StandardProperties.Justify);
        // A fifth key also maps to Center, so two spellings resolve to the one shared Center
        // instance.
        lookup.Add(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.Center);
    }
    public override string GetName() {
        return StringDecoder.DecodeString(312703370);
    }
    public override CssProperty GetKind() {
        return CssProperty.TextAlign;
    }
    public override bool IsEmptyAllowed() {
        return true;
    }
    /// <summary>
    /// Left is the initial value. CreateExpression substitutes it whenever parsing yields Initial.
    /// </summary>
    public override ValueBase CreateRoot() {
        return ValueCatalog.StandardProperties.Left;
    }
    public override Registry<ValueBase> GetLookup() {
        return lookup;
    }
    /// <summary>
    /// Works in two stages. First, when styles reports this property as hidden and the parent's
    /// display is Table with text-align Center, and the element sets neither horizontal margin, the
    /// value becomes Left and both margins become Auto. Centering thus moves from alignment to auto
    /// margins. Second, a null, NamedNode or hidden value is adjusted for direction. Examples:
    /// under rtl, Left becomes Right; under another direction, a null value becomes Left.
    /// </summary>
    public override ValueBase ResolveFont(IDocumentContainer container, ParseContext context, string pseudoElement, ItemTable styles, ValueBase value, int propertyIndex) {
        if (styles.IsHidden(propertyIndex)) {
            IDocumentContainer parent = ParseContext.GetParent((IDocumentStore)container);
            if (parent != null) {
                ItemTable parentStyles = parent.GetStyleTable(null);
                if (parentStyles != null) {
                    ValueBase display = parentStyles.GetItem(context.GetPropertyIndex(CssProperty.Display));
                    if (display != null) {
                        // These identity checks depend on catalog values being shared single
                        // instances. An equal but separate value object would not match.
                        if (ReferenceEquals(display, ValueCatalog.StandardProperties.Table)) {
                            ValueBase parentAlign = parentStyles.GetItem(context.GetPropertyIndex(CssProperty.TextAlign));
                            if (parentAlign != null && ReferenceEquals(parentAlign, ValueCatalog.StandardProperties.Center)) {
                                int marginLeft = context.GetPropertyIndex(CssProperty.MarginLeft);
                                int marginRight = context.GetPropertyIndex(CssProperty.MarginRight);
                                // Both margins must be unset; if the element gives either margin
                                // itself, alignment and margins are left as they were.
                                if (styles.GetItem(marginLeft) == null && styles.GetItem(marginRight) == null) {
                                    value = ValueCatalog.StandardProperties.Left;
                                    styles.SetItem(marginLeft, ValueCatalog.StandardProperties.Auto);
                                    styles.SetItem(marginRight, ValueCatalog.StandardProperties.Auto);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (value == null || value is NamedNode || styles.IsHidden(propertyIndex)) {
            int direction = context.GetPropertyIndex(CssProperty.Direction);
            // Under rtl only Left and Right are swapped. Center, Justify, null and NamedNode
            // values fall through to the final return unchanged.
            if (ReferenceEquals(context.GetPropertyValue(container, pseudoElement, direction), ValueCatalog.StandardProperties.Rtl)) {
                if (ReferenceEquals(value, ValueCatalog.StandardProperties.Left)) {
                    return ValueCatalog.StandardProperties.Right;
                }
                if (ReferenceEquals(value, ValueCatalog.StandardProperties.Right)) {
                    return ValueCatalog.StandardProperties.Left;
                }
            } else {
                // A hidden property keeps its non-null value. Every other case in this branch,
                // including a non-hidden NamedNode value, resolves to Left.
                if (styles.IsHidden(propertyIndex) && value != null) {
                    return value;
                }
                return ValueCatalog.StandardProperties.Left;
            }
        }
        return value;
    }
    /// <summary>
    /// Wraps base parsing so that Initial maps to this property's initial value (Left) rather than
    /// staying generic. All other results pass through.
    /// </summary>
    public override ValueBase CreateExpression(Context2 source, ParseContext context) {
        ValueBase value = base.CreateExpression(source, context);
        if (ReferenceEquals(value, ValueCatalog.StandardProperties.Initial)) {
            return CreateRoot();
        }
        return value;
    }
}
/// <summary>
/// Turns a single token into a catalog value. Token type 12 yields Inherit; token type 35 is looked
/// up by its text in the table a subclass supplies; all other tokens go to the base parser.
/// </summary>
internal abstract class TableLookupBase : ValueParserBase {
    public abstract Registry<ValueBase> ValueTable();
    public override ValueBase ComputeValue(Context2 source, ParseContext context) {
        short tokenType = source.GetTokenType();
        if (tokenType == 12) {
            return ValueCatalog.StandardProperties.Inherit;
        }
        if (tokenType == 35) {
            ValueBase value = ValueTable().Get(source.GetText());
            // Text of type 35 that is not in the table is rejected with an exception rather than
            // passed to the base parser.
            if (value == null) {
                throw CreateUnknownValueException(source.GetText());
            }
            return value;
        }
        return base.ComputeValue(source, context);
    }
}
internal sealed partial class StyleBinding : ValueNodeBase {
    private ColorSpaceKind sourceKey;
    private CssLength sourceValue;
    /// <summary>
    /// Records which setter ran last. SetSourceValue sets it and SetSourceKey clears it, while the
    /// other field keeps its earlier content. Callers should check IsValueSet before deciding which
    /// getter to trust.
    /// </summary>
    private bool valueSet;
    internal static StyleBinding Create(ValueBase value) {
        return new StyleBinding(value);
    }
    public CssLength GetSourceValue() {
        return sourceValue;
    }
    private void SetSourceValue(CssLength value) {
        valueSet = true;
        sourceValue = value;
    }
    public ColorSpaceKind GetSourceKey() {
        return sourceKey;
    }
    private void SetSourceKey(ColorSpaceKind value) {
        valueSet = false;
        sourceKey = value;
    }
    public bool IsValueSet() {
        return valueSet;
    }
}
/// <summary>
/// Registers for the PNG sBIT chunk type and produces no block from the chunk body.
/// </summary>
internal sealed class FlagSourceProvider : PngChunkReader {
    public override ChunkType GetChunkType() {
        return ChunkType.sBIT;
    }
    protected override SerializableBlock LoadImageBody(PngStream stream, int length) {
        return null;
    }
}
internal sealed class WmfBitBltRecordHandler : WmfRecordHandler2 {
    /// <summary>
    /// Fills a WmfBitBlt in a fixed read order; WriteData emits the same order. Any object of
    /// another type raises ArgumentException naming both types.
    /// </summary>
    public override void ReadData(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
        SelneNo.FileFormats.Wmf.Objects.WmfBitBlt bitBlt = obj as SelneNo.FileFormats.Wmf.Objects.WmfBitBlt;
        if (bitBlt == null) {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }
        // The bitmap is judged absent when Size equals the high byte of RecordType plus 3. For
        // example, a high byte of 9 with Size 12 means no bitmap; any other size means one
        // follows.
        bool hasBitmap = !(record.Size == ((short)record.RecordType >> 8) + 3);
        bitBlt.RasterOperation = (SelneNo.FileFormats.Wmf.Consts.WmfTernaryRasterOperation)reader.ReadInt32();
        bitBlt.SrcHeight = reader.ReadInt16();
        bitBlt.SrcWidth = reader.ReadInt16();
        // Points are read with swapped coordinates, matching WritePointYFirst on output.
        bitBlt.SrcPosition = reader.ReadSwappedPoint();
        // The bitmap-less form carries an extra 16-bit reserved field after the source position;
        // the bitmap form omits it.
        if (!hasBitmap) {
            bitBlt.Reserved = reader.ReadInt16();
        }
        bitBlt.DestHeight = reader.ReadInt16();
        bitBlt.DestWidth = reader.ReadInt16();
        bitBlt.DstPosition = reader.ReadSwappedPoint();
        if (hasBitmap) {
            bitBlt.Bitmap = new SelneNo.FileFormats.Wmf.Objects.WmfBitmap16();
            WmfBitmap16Io.ReadBitmap16(bitBlt.Bitmap, reader, false);
        }
    }
    /// <summary>
    /// Unlike ReadData, this decides bitmap presence from the object rather than a record size. A
    /// null Bitmap or one with zero-length Bits is written in the reserved-field form with no
    /// bitmap.
    /// </summary>
    public override void WriteData(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamWriter writer) {
        SelneNo.FileFormats.Wmf.Objects.WmfBitBlt bitBlt = obj as SelneNo.FileFormats.Wmf.Objects.WmfBitBlt;
        if (bitBlt == null) {
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }
        writer.WriteDword((int)bitBlt.RasterOperation);
        writer.WriteShort(bitBlt.SrcHeight);
        writer.WriteShort(bitBlt.SrcWidth);
        writer.WritePointYFirst(bitBlt.SrcPosition);
        if (bitBlt.Bitmap == null || bitBlt.Bitmap.Bits.Length == 0) {
            writer.WriteShort(bitBlt.Reserved);
        }
        writer.WriteShort(bitBlt.DestHeight);
        writer.WriteShort(bitBlt.DestWidth);
        writer.WritePointYFirst(bitBlt.DstPosition);
        if (bitBlt.Bitmap != null && bitBlt.Bitmap.Bits.Length != 0) {
            WmfBitmap16Io.WriteBitmap16(bitBlt.Bitmap, writer);
        }
    }
}
/// <summary>
/// GetBuilder returns a new PointParameterBlock on every call, so callers do not share a builder.
/// </summary>
[TagAttribute]
internal sealed class ObjectFactory4 : IBuilderProvider {
    public EntityWithChildren GetBuilder() {
        return new PointParameterBlock();
    }
}
[TagAttribute]
internal sealed class MLeaderContextObject : ClassDefinitionBase {
    /// <summary>
    /// Created empty by the constructor. SetContextEntries swaps in the caller's list by reference.
    /// </summary>
    private System.Collections.Generic.List<ValueDescriptorBase> contextEntries;
    public MLeaderContextObject() {
        SetStyleRef(ObjectType.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS);
        contextEntries = new System.Collections.Generic.List<ValueDescriptorBase>();
    }
    public System.Collections.Generic.List<ValueDescriptorBase> GetContextEntries() {
        return contextEntries;
    }
    public void SetContextEntries(System.Collections.Generic.List<ValueDescriptorBase> value) {
        contextEntries = value;
    }
    internal override void Accept(RecordVisitor visitor) {
        visitor.VisitRecord94(this);
    }
}
[TagAttribute]
internal sealed partial class Solid3DObject : MetadataBlock {
    /// <summary>
    /// Creates the numeric field under group code 70 and the text field under 350, registers both
    /// by name, and sets the entity mode. The getters and setters read and write these same
    /// property objects.
    /// </summary>
    public Solid3DObject() {
        numericValue = new DoubleProperty(CadGroupCode.Cad070);
        textValue = (StringProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad350);
        AddEntry(StringDecoder.DecodeString(312961780), numericValue);
        AddEntry(StringDecoder.DecodeString(312961690), textValue);
        SetMode(DxfEntityType.SOLID3D);
    }
    public double GetNumericValue() {
        // The stored value is cast to double on read.
        return (double)numericValue.Value;
    }
    public void SetNumericValue(double value) {
        numericValue.Value = value;
    }
    public string GetTextValue() {
        return textValue.Value;
    }
    public void SetTextValue(string value) {
        textValue.Value = value;
    }
    public override DwgObjectKind2 DwgObjectType {
        get {
            return DwgObjectKind2.Solid3D;
        }
    }
    internal override void Accept(RecordVisitor visitor) {
        visitor.VisitRecord10(this);
    }
    /// <summary>
    /// Output order is: base fields, a named field pair, group 70, tags, another named pair, group
    /// 350 text, then xdata. Reordering these calls changes the written layout.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer container) {
        SaveFields(writer, container, StringDecoder.DecodeString(312960305), false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961780), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, 70.ToString(System.Globalization.CultureInfo.InvariantCulture), StringDecoder.DecodeString(312961704), AutoCadVersion.NONE, 3, 1);
        WriteTags(writer, container);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961690), AutoCadVersion.NONE, 3, 1);
        // A null or empty text is replaced by a fixed fallback string, so group 350 is written
        // with non-empty text.
        string text = string.IsNullOrEmpty(GetTextValue()) ? StringDecoder.DecodeString(312961724) : GetTextValue();
        writer.WriteField(container, 350.ToString(System.Globalization.CultureInfo.InvariantCulture), text, AutoCadVersion.NONE, 3, 1);
        writer.WriteXdata(container, XdataContainer);
    }
}
/// <summary>
/// Reads a gradient block from the byte buffer given to the constructor. ResetState consumes it in
/// a fixed order: start and end color as three doubles each, an int32 stop count with that many x/y
/// double pairs, two 4x4 matrices, then mode, flags, scale, offset and count.
/// </summary>
[TagAttribute]
internal sealed class GradientFillData : BinaryBufferReader {
    private Vector3D startColor;
    private Vector3D endColor;
    private System.Collections.Generic.List<BindablePoint> stops;
    private Matrix4 startPoint;
    private Matrix4 endPoint;
    private int mode;
    private int flags;
    private double scale;
    private double offset;
    private int count;
    public GradientFillData(byte[] data) : base(data) {
        SetOwner(ParameterKind.Gradient);
        // Both colors are built with group codes 10, 20 and 30. ResetState fills their bindings
        // rather than replacing the objects.
        SetStartColor(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
        SetEndColor(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
        SetStops(new System.Collections.Generic.List<BindablePoint>());
    }
    public Vector3D GetStartColor() {
        return startColor;
    }
    public void SetStartColor(Vector3D value) {
        startColor = value;
    }
    public Vector3D GetEndColor() {
        return endColor;
    }
    public void SetEndColor(Vector3D value) {
        endColor = value;
    }
    public System.Collections.Generic.List<BindablePoint> GetStops() {
        return stops;
    }
    public void SetStops(System.Collections.Generic.List<BindablePoint> value) {
        stops = value;
    }
    public Matrix4 GetStartPoint() {
        return startPoint;
    }
    public void SetStartPoint(Matrix4 value) {
        startPoint = value;
    }
    public Matrix4 GetEndPoint() {
        return endPoint;
    }
    public void SetEndPoint(Matrix4 value) {
        endPoint = value;
    }
    public int GetMode() {
        return mode;
    }
    public void SetMode(int value) {
        mode = value;
    }
    public int GetFlags() {
        return flags;
    }
    public void SetFlags(int value) {
        flags = value;
    }
    public double GetScale() {
        return scale;
    }
    public void SetScale(double value) {
        scale = value;
    }
    public double GetOffset() {
        return offset;
    }
    public void SetOffset(double value) {
        offset = value;
    }
    public int GetCount() {
        return count;
    }
    public void SetCount(int value) {
        count = value;
    }
    public override void ResetState() {
        GetStartColor().GetXBinding().Value = ReadDouble();
        GetStartColor().GetYBinding().Value = ReadDouble();
        GetStartColor().GetBackingValue().Value = ReadDouble();
        GetEndColor().GetXBinding().Value = ReadDouble();
        GetEndColor().GetYBinding().Value = ReadDouble();
        GetEndColor().GetBackingValue().Value = ReadDouble();
        // A count of zero or below reads no stops. Stops are appended to the existing list, so a
        // second ResetState call adds to the earlier ones.
        int stopCount = ReadInt32();
        int i = 0;
        while (i < stopCount) {
            BindablePoint stop = new BindablePoint(CadGroupCode.Cad010, CadGroupCode.Cad020);
            stop.GetXBinding().Value = ReadDouble();
            stop.GetYBinding().Value = ReadDouble();
            GetStops().Add(stop);
            i++;
        }
        SetStartPoint(ReadMatrix4x4());
        SetEndPoint(ReadMatrix4x4());
        SetMode(ReadInt32());
        SetFlags(ReadInt32());
        SetScale(ReadDouble());
        SetOffset(ReadDouble());
        SetCount(ReadInt32());
    }
}
internal sealed class Argb32RegionWriter : ChunkedRasterLoader<int> {
    /// <summary>
    /// The cast through object throws InvalidCastException if pixelBuffer is not an Int32Raster.
    /// </summary>
    private Int32Raster GetRaster() {
        return (Int32Raster)(object)pixelBuffer;
    }
    /// <summary>
    /// Writes caller pixels into the raster. The area is first fitted to the raster size, and
    /// pixels must then hold at least width times height entries. A full-width area is one
    /// contiguous run; otherwise rows are copied one by one. When the raster has no in-memory
    /// pixels, WriteBlock or WriteRows write through the base loader instead.
    /// </summary>
    public override void LoadPixelRows(SelneNo.Rectangle area, int[] pixels) {
        if (pixels == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312990300));
        }
        area = SelneNo.Image.GetFittingRectangle(area, pixelBuffer.GetWidth(), pixelBuffer.GetHeight());
        if (pixels.Length < area.Width * area.Height) {
            throw new SelneNo.CoreExceptions.ImageException(string.Format(StringDecoder.DecodeString(312937126), area.Width * area.Height, pixels.Length));
        }
        int left = area.Left;
        int right = area.Right;
        int top = area.Top;
        int width = area.Width;
        int height = area.Height;
        if (left == 0) {
            if (right == pixelBuffer.GetWidth()) {
                // Long arithmetic keeps the offset and count from overflowing int on large
                // rasters. Example: width 100, top 5, height 3 gives start 500 and count 300.
                // Using area width as the stride is valid only because this branch requires
                // full-row width.
                long count = (long)width * (long)height;
                long start = (long)top * (long)width;
                if (GetRaster().GetPixels() != null) {
                    // A raw backing array allows one Array.Copy; otherwise elements are copied
                    // through the IList view.
                    if (GetRaster().GetPixels().GetRawArray() != null) {
                        System.Array.Copy(pixels, 0L, (System.Array)GetRaster().GetPixels().GetRawArray(), start, count);
                        return;
                    }
                    ArrayUtils.CopyElements<int>(pixels, 0L, (System.Collections.Generic.IList<int>)GetRaster().GetPixels(), start, count);
                    return;
                }
                int byteCount = width * height * elementSize;
                WriteBlock(pixels, byteCount, top, width);
                return;
            }
        }
        if (GetRaster().GetPixels() != null) {
            // Destination rows are one raster width apart, while source rows are packed at area
            // width. Example: raster width 100, area left 10, top 2, width 20 gives destinations
            // 210, 310, ... and sources 0, 20, 40, ....
            long position = (long)top * (long)pixelBuffer.GetWidth() + left;
            for (int row = 0; row < height; row++) {
                ArrayUtils.CopyElements<int>(pixels, (long)row * (long)width, (System.Collections.Generic.IList<int>)GetRaster().GetPixels(), position, (long)width);
                position += pixelBuffer.GetWidth();
            }
            return;
        }
        WriteRows(pixels, left, top, width, height);
    }
    /// <summary>
    /// Reverses LoadPixelRows: reads the area into buffer using the same full-width and per-row
    /// split, but uses the area as given, without fitting it. If ReadBlock or ReadRows set an
    /// operation, it is returned and nothing goes to the loader. Otherwise the buffer is delivered
    /// at once to the loader.
    /// </summary>
    protected override ChunkedRasterLoader<int>.LoadOperation CreateLoadOperation(SelneNo.IPartialArgb32PixelLoader loader, SelneNo.Rectangle area, System.Collections.IEnumerable buffer) {
        ChunkedRasterLoader<int>.LoadOperation operation = null;
        int left = area.Left;
        int top = area.Top;
        int height = area.Height;
        int width = area.Width;
        if (left == 0) {
            if (width == pixelBuffer.GetWidth()) {
                if (GetRaster().GetPixels() != null) {
                    long count = (long)width * (long)height;
                    long start = (long)top * (long)width;
                    ArrayUtils.CopyElements<int>((System.Collections.Generic.IList<int>)GetRaster().GetPixels(), start, buffer as int[], 0L, count);
                } else {
                    int byteCount = width * height * elementSize;
                    ReadBlock(buffer as int[], byteCount, top, width, ref operation);
                }
            } else {
                ReadArea(buffer, left, top, width, height, ref operation);
            }
        } else {
            ReadArea(buffer, left, top, width, height, ref operation);
        }
        if (operation != null) {
            return operation;
        }
        // End coordinates are exclusive: left plus width and top plus height.
        SelneNo.Point start64 = new SelneNo.Point(left, top);
        SelneNo.Point end64 = new SelneNo.Point(left + width, top + height);
        // The path depends on both the loader kind and the buffer element type. A buffer whose
        // type does not match the loader is passed through an ArrayConverter; a matching one goes
        // straight to the loader.
        SelneNo.IPartialArgb64PixelLoader loader64 = loader as SelneNo.IPartialArgb64PixelLoader;
        if (loader64 != null) {
            int[] intPixels = buffer as int[];
            if (intPixels != null) {
                ArrayConverter converter = new ArrayConverter(loader);
                converter.Process(area, intPixels, start64, end64);
            } else {
                loader64.Process64(area, (long[])buffer, start64, end64);
            }
        } else {
            long[] longPixels = buffer as long[];
            if (longPixels != null) {
                ArrayConverter converter = new ArrayConverter(loader);
                converter.Process64(area, longPixels, start64, end64);
            } else {
                loader.Process(area, (int[])buffer, start64, end64);
            }
        }
        return operation;
    }
    private void ReadArea(System.Collections.IEnumerable buffer, int left, int top, int width, int height, ref ChunkedRasterLoader<int>.LoadOperation operation) {
        if (GetRaster().GetPixels() != null) {
            long position = (long)top * (long)pixelBuffer.GetWidth() + left;
            for (int row = 0; row < height; row++) {
                ArrayUtils.CopyElements<int>((System.Collections.Generic.IList<int>)GetRaster().GetPixels(), position, buffer as int[], (long)row * (long)width, (long)width);
                position += pixelBuffer.GetWidth();
            }
        } else {
            ReadRows(buffer as int[], left, top, width, height, ref operation);
        }
    }
}
/// <summary>
/// Decodes rows where each byte is a delta from the previous pixel's channel, in R, G, B, A order.
/// It then undoes alpha premultiplication and packs the result as ARGB. Running sums live in fields
/// so a row can span several calls, and OnNewRow resets them to zero.
/// </summary>
internal sealed class PremultipliedArgbDecoder : ArgbPixelLoader3 {
    private byte previousRed;
    private byte previousGreen;
    private byte previousBlue;
    private byte previousAlpha;
    protected override void CopyPixels(object destination, ref int index, byte[] data, int offset, int length, int count) {
        int[] pixels = (int[])destination;
        int red = previousRed;
        int green = previousGreen;
        int blue = previousBlue;
        int alpha = previousAlpha;
        for (int i = 0; i < count; i++) {
            // The byte cast makes sums wrap modulo 256: a previous 250 plus a delta of 10 gives 4.
            alpha = (byte)(data[offset + 3] + alpha);
            red = (byte)(data[offset] + red);
            green = (byte)(data[offset + 1] + green);
            blue = (byte)(data[offset + 2] + blue);
            double factor = 0d;
            // With zero alpha the factor stays 0, so every color channel outputs 0.
            if (alpha != 0) {
                factor = 255d / alpha;
            }
            // Rounds by adding 0.5 before truncation. Example: alpha 128 and red 64 give 64 ×
            // 1.9921875 + 0.5 = 128.
            int outRed = (int)(red * factor + 0.5);
            int outGreen = (int)(green * factor + 0.5);
            int outBlue = (int)(blue * factor + 0.5);
            // The clamp is needed when a color exceeds its alpha. For example, alpha 100 with red
            // 120 computes 306 and is cut to 255.
            if (outRed > 255) {
                outRed = 255;
            }
            if (outGreen > 255) {
                outGreen = 255;
            }
            if (outBlue > 255) {
                outBlue = 255;
            }
            pixels[index++] = (alpha << 24) | (outRed << 16) | (outGreen << 8) | outBlue;
            // The stride is bytesPerPixel, so any bytes past the fourth in each pixel are skipped.
            offset += bytesPerPixel;
        }
        previousRed = (byte)red;
        previousGreen = (byte)green;
        previousBlue = (byte)blue;
        previousAlpha = (byte)alpha;
    }
    /// <summary>
    /// Advances the running sums over count pixels without writing output. Later pixels in the row
    /// still decode against the correct predecessors.
    /// </summary>
    protected override void OnPixelRun(byte[] data, int offset, int length, int count) {
        int red = previousRed;
        int green = previousGreen;
        int blue = previousBlue;
        int alpha = previousAlpha;
        for (int i = 0; i < count; i++) {
            alpha = (byte)(data[offset + 3] + alpha);
            red = (byte)(data[offset] + red);
            green = (byte)(data[offset + 1] + green);
            blue = (byte)(data[offset + 2] + blue);
            offset += bytesPerPixel;
        }
        previousRed = (byte)red;
        previousGreen = (byte)green;
        previousBlue = (byte)blue;
        previousAlpha = (byte)alpha;
    }
    protected override void OnNewRow() {
        previousAlpha = 0;
        previousRed = 0;
        previousGreen = 0;
        previousBlue = 0;
    }
}
/// <summary>
/// Holds one ValueHolder2. The object-typed accessors cast on the way in, so a value of another
/// type throws InvalidCastException, while null passes through.
/// </summary>
internal sealed class ReferenceHolder : ElementContainer {
    private ValueHolder2 current;
    public ValueHolder2 GetCurrent() {
        return current;
    }
    public void SetCurrent(ValueHolder2 value) {
        current = value;
    }
    private object GetCurrentObject() {
        return GetCurrent();
    }
    private void SetCurrentObject(object value) {
        SetCurrent((ValueHolder2)value);
    }
}
/// <summary>
/// Int pixels are forwarded to a lazily created ArgbPixelLoader spanning the full bounds, and that
/// loader is kept so GetCachedData can return its buffer. Long pixels go to the base Process64.
/// Both paths first widen the processed bounds.
/// </summary>
internal sealed class CachedRegionProcessor : PixelLoaderArgb64 {
    private ArgbPixelLoader cachedLoader;
    private SelneNo.Rectangle processedBounds;
    /// <summary>
    /// True once the accumulated widths cover the full bounds exactly. Example: bounds width 100
    /// reached by areas 40, 30 and 30 wide.
    /// </summary>
    public bool HasDefaultBounds() {
        return processedBounds == GetBounds();
    }
    public SelneNo.Rectangle GetProcessedBounds() {
        return processedBounds;
    }
    /// <summary>
    /// Returns null until the first int Process call creates the loader.
    /// </summary>
    public int[] GetCachedData() {
        ArgbPixelLoader loader = cachedLoader;
        if (loader != null) {
            return loader.GetBuffer();
        }
        return null;
    }
    private ArgbPixelLoader GetOrCreateLoader() {
        if (cachedLoader != null) {
            return cachedLoader;
        }
        ArgbPixelLoader loader = new ArgbPixelLoader(GetBounds(), default(SelneNo.Point));
        cachedLoader = loader;
        return loader;
    }
    public override void Process(SelneNo.Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        UpdateBounds(area);
        GetOrCreateLoader().Process(area, pixels, start, end);
    }
    public override void Process64(SelneNo.Rectangle area, long[] pixels, SelneNo.Point start, SelneNo.Point end) {
        UpdateBounds(area);
        base.Process64(area, pixels, start, end);
    }
    /// <summary>
    /// Throws when the processed right edge has already reached the bounds' right edge. Because the
    /// check runs before the width is added, the call that completes the bounds succeeds and the
    /// next one fails. The first area is stored whole; later areas only add their width, which
    /// assumes they arrive adjacent and left to right.
    /// </summary>
    private void UpdateBounds(SelneNo.Rectangle area) {
        int right = processedBounds.Right;
        SelneNo.Rectangle bounds = GetBounds();
        if (right >= bounds.Right) {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312880483));
        }
        if (processedBounds == SelneNo.Rectangle.Empty) {
            processedBounds = area;
            return;
        }
        processedBounds.Width += area.Width;
    }
}
internal static class ContextFactory2 {
    /// <summary>
    /// Returns a new NoOpScope on each call.
    /// </summary>
    public static IResolver CreateContext(BufferPool2 pool) {
        return new NoOpScope();
    }
}
/// <summary>
/// Serializes DropDownField nodes. WriteHead writes Value, and WriteTail writes the font, the items
/// and the size. ReadAttributes sets each of these four only when the reader finds it, leaving the
/// rest at the values from CreateNode.
/// </summary>
internal sealed class ListControlSerializer : ShapeSerializer {
    protected override string GetTypeName() {
        return StringDecoder.DecodeString(312808226);
    }
    public override bool IsApplicable(SceneNode node) {
        return node is DropDownField;
    }
    protected override void WriteHead(Annotation annotation, LazyPackageReader package) {
        package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808238), ((DropDownField)annotation).Value);
    }
    protected override void WriteTail(Annotation annotation, LazyPackageReader package) {
        // IsApplicable limits this serializer to DropDownField nodes, which these casts rely on.
        DropDownField field = annotation as DropDownField;
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808274), field.DefaultFont);
        // The items are copied into an array sized to the current count before being written.
        string[] items = new string[field.Items.Count];
        field.Items.CopyTo(items);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312808245), items);
        package.GetLazyReader().Write(StringDecoder.DecodeString(312942791), field.Size);
    }
    protected override void ReadAttributes(Annotation annotation, ConfigReader reader) {
        DropDownField field = annotation as DropDownField;
        int value;
        if (reader.TryGetInt(StringDecoder.DecodeString(312808238), out value)) {
            field.Value = value;
        }
        System.Collections.Generic.List<string> items;
        if (reader.TryGetChildNames(StringDecoder.DecodeString(312808245), out items)) {
            // The list from the reader replaces Items by reference.
            field.Items = items;
        }
        System.Drawing.SizeF size;
        if (reader.TryGetSize(StringDecoder.DecodeString(312942791), out size)) {
            field.Size = size;
        }
        FontSpec font;
        if (reader.TryGetFont(StringDecoder.DecodeString(312808274), out font)) {
            field.DefaultFont = font;
        }
    }
    protected override Annotation CreateNode() {
        return new DropDownField();
    }
}
