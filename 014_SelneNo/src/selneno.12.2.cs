/// <summary>
/// Holds several independent imaging and CAD helpers that share no state with one another.
/// Grayscale samples stored as 16-bit big-endian values are narrowed to 8 bits and packed into
/// opaque ARGB integers. A JPEG loader decodes a requested rectangle, then either hands the decoded
/// array straight to the partial loader when source and target pixel formats match, or converts it
/// region by region through a scanline reader whose channel depths are normalized first. A bit
/// reader undoes horizontal differencing for sub-byte samples, carrying a running value along each
/// row. The rest are a rasterizer that reuses a ready page, two factories returning fresh CAD
/// objects, a swept-surface CAD entity that writes its attributes to DXF in a fixed order, and a
/// 16-bit RGB PSD color model.
/// </summary>
[Label]
internal sealed class Gray16ToArgbTransform:IPixelTransform
{
    public Gray16ToArgbTransform()
    {

    }

    public void TransformPixels(int line, int[] pixels, int pixelOffset, int count, byte[] data, int dataOffset, int dataLength)
    {
        for (var index = 0; index < count; index++)
        {
            // Dividing by 257 maps the 0..65535 range exactly onto 0..255, and adding 0.5 before
            // the byte cast rounds to the nearest value. For example, 65535 gives 255.0 and then
            // 255, and 0x8080 (32896) gives 128.0 and then 128.
            var gray = (byte) (BigEndianConverter.ReadBigEndianUInt16(data, dataOffset) / 257d + 0.5d);
            // ~16777215 is 0xFF000000, so alpha is always fully opaque, and the same gray byte is
            // copied into the red, green and blue bytes.
            pixels[pixelOffset++] = ~16777215 | gray << 16 | gray << 8 | gray;
            // Each pixel consumes two source bytes, so dataOffset must start on a sample boundary
            // and data must hold at least 2 * count bytes from there.
            dataOffset += 2;
        }
    }
}
internal sealed class JpegRawDataLoader:ImageLoaderBase3<JpegScanDecoder2>
{
    public JpegRawDataLoader(JpegScanDecoder2 decoder, SelneNo.IPartialRawDataLoader loader, SelneNo.RawDataSettings settings, IImageSource source, SelneNo.LoadOptions options):base(decoder, loader, settings, source, options)
    {

    }

    public override void ReadPartialRegion(SelneNo.Rectangle rectangle)
    {
        // The request is rejected before any decoding if a full 4-byte-per-pixel copy of the
        // rectangle would exceed a positive allocation limit; a limit of zero or less disables the
        // check. The long cast keeps the product from overflowing int: 50000 x 50000 x 4 is
        // 10,000,000,000, which is beyond int range.
        if (ArrayCopier.GetMaxAllocationSize() > 0 && (long)rectangle.Width * rectangle.Height * 4 > ArrayCopier.GetMaxAllocationSize())
            throw new System.OutOfMemoryException();

        var decoder = this.Source;
        var sourceFormat = decoder.GetRawDataSettings().PixelDataFormat;
        SelneNo.PixelDataFormat targetFormat = this.RawSettings != null ? this.RawSettings.PixelDataFormat : sourceFormat;
        var formatsEqual = PixelFormatComparer.ArePixelFormatsEqual(sourceFormat, targetFormat);
        // The premultiplied flag is set on the object returned by CloneSettings rather than
        // directly on this.Source. The same condition, together with IsPremultiplied, makes
        // CreateReader pick 8-bit channels, so both places must change together.
        if (!formatsEqual && sourceFormat.ChannelsCount > 3 && sourceFormat.ChannelBits[0] > 8)
        {
            decoder = (JpegScanDecoder2) decoder.CloneSettings();
            decoder.SetPremultiplied(true);
        }

        var context = decoder.GetDataContainer();
        context.GetSource().cqhb();
        // Decoding fills the decoder's DC buffer for the requested rectangle only; that buffer is
        // read below and released at the end.
        decoder.ReadScans(context.GetSource(), rectangle);
        var buffer = decoder.GetDcBuffer();
        var componentCount = context.GetScanHeader().btcp().Length;
        // Fast path: with identical formats no conversion is needed, so the whole backing array is
        // passed in one call. Bounds are shifted to the rectangle's location and the width is
        // turned from samples into pixels. For example, a width of 300 with 3 components and a
        // btco() of 1 gives 100.
        if (formatsEqual && buffer.GetArray() != null)
        {
            var bounds = buffer.GetBounds();
            bounds.Offset(rectangle.Location);
            bounds.Width = bounds.Width / componentCount / context.GetScanHeader().btco();
            this.PartialLoader.Process(bounds, buffer.GetArray(), bounds.Location, bounds.GetEndPoint());
        }
        else
        {
            // Slow path: the same rectangle serves as both destination and source, and each buffer
            // region is converted separately.
            this.ProcessRegions(buffer, componentCount, rectangle, rectangle);
        }

        // Runs after either branch has handed its data to the partial loader.
        decoder.ReleaseDcBuffer();
    }

    /// <summary>
    /// Walks the buffer's regions and maps each region's local bounds into destination coordinates.
    /// Region widths count component samples, so they are divided by componentCount to get pixels.
    /// For example, a region at (10, 0) that is 30 samples wide, with 3 components and a
    /// destination at (100, 50), becomes a 10-pixel-wide area at (110, 50).
    /// </summary>
    private void ProcessRegions(RasterBuffer2<byte> buffer, int componentCount, SelneNo.Rectangle destination, SelneNo.Rectangle source)
    {
        var reader = this.CreateReader(destination, source);
        foreach (var region in buffer.GetRegion(true))
        {
            var area = new SelneNo.Rectangle(destination.Left + region.Bounds.Left, destination.Top + region.Bounds.Top,
                region.Bounds.Width / componentCount, region.Bounds.Height);
            // The reader converts this region's raw bytes into the target format before they are
            // handed on with the area's start and end points.
            var bytes = reader.GetBytes(region.Data, area);
            this.PartialLoader.Process(area, bytes, area.Location,
                new SelneNo.Point(area.Right, area.Bottom));
        }
    }

    /// <summary>
    /// Builds the format-converting reader. Every channel of the source format is first forced to
    /// one common depth: 8 bits when the source is premultiplied or the premultiply condition
    /// holds, otherwise 16 if the first channel is deeper than 8 bits and 8 if not. For example,
    /// {12, 12, 12} becomes {16, 16, 16} and {5, 6, 5} becomes {8, 8, 8}.
    /// </summary>
    private TileBuffer CreateReader(SelneNo.Rectangle destination, SelneNo.Rectangle source)
    {
        var sourceFormat = this.Source.GetRawDataSettings().PixelDataFormat;
        var targetFormat = this.RawSettings != null ? this.RawSettings.PixelDataFormat : sourceFormat;
        // The array is cloned so that rewriting channel depths does not alter the bit array of the
        // decoder's own format object.
        var channelBits = (int[]) sourceFormat.ChannelBits.Clone();
        int bits;
        if (this.Source.IsPremultiplied() || (!PixelFormatComparer.ArePixelFormatsEqual(sourceFormat, targetFormat) && sourceFormat.ChannelsCount > 3 && channelBits[0] > 8))
        {
            bits = 8;
        }
        else
        {
            bits = channelBits[0];
            bits = bits > 8 ? 16 : 8;
        }

        for (var i = 0; i < channelBits.Length; i++)
            channelBits[i] = bits;
        sourceFormat = new SelneNo.PixelDataFormat(channelBits, sourceFormat.PixelFormat, sourceFormat.Caption, false);
        // The source rectangle's width is passed as the row width of the data the reader walks.
        return this.CreateScanlineReader(sourceFormat, targetFormat, destination, source, source.Width);
    }
}
internal sealed class HorizontalDifferencingBitReader:ScanlineBitReader
{
    /// <summary>
    /// The mask keeps the low bitsPerSample bits, so every running sum wraps modulo 2^bits. For
    /// example, 4 bits gives 0x0F.
    /// </summary>
    private readonly byte mask;
    /// <summary>
    /// The running reconstructed value carried across segments of one row. OnRowStart resets it to
    /// zero at each new row.
    /// </summary>
    private byte previousValue;

    public HorizontalDifferencingBitReader(int bitsPerSample, int samplesPerPixel, int rowStride, SelneNo.Rectangle bounds):base(bitsPerSample, samplesPerPixel, rowStride, bounds)
    {
        this.mask = (byte) ((1 << bitsPerSample) - 1);
    }

    /// <summary>
    /// Decodes in place. Each difference is replaced by the accumulated value in the data array,
    /// and pixelIndex advances by the number of samples handled.
    /// </summary>
    protected override void WriteSegment(ref int pixelIndex, byte[] data, int offset, int bitOffset, int count)
    {
        this.ProcessBits(ref pixelIndex, data, offset, bitOffset, count, true);
    }

    protected override void OnRowStart()
    {
        this.previousValue = 0;
    }

    /// <summary>
    /// Runs the same accumulation without writing, using a throwaway index. It only advances
    /// previousValue past this segment, so later segments of the row continue from the right
    /// running value.
    /// </summary>
    protected override void OnRowSegment(byte[] data, int offset, int bitOffset, int count)
    {
        var pixelIndex = 0;
        this.ProcessBits(ref pixelIndex, data, offset, bitOffset, count, false);
    }

    /// <summary>
    /// Handles one byte at a time: samples is how many whole samples still fit between bitOffset
    /// and the end of the current byte. Each sample is read most-significant first, added to the
    /// running value, and masked. For example, with 4-bit samples, bitOffset 0, byte 0x31 and
    /// previous value 0: 3 gives 3, then 1 gives 4, so the byte is rewritten as 0x34.
    /// </summary>
    private void ProcessBits(ref int pixelIndex, byte[] data, int offset, int bitOffset, int count, bool write)
    {
        byte value = this.previousValue;
        var bitsPerPixel = this.GetBitsPerPixel();
        while (count > 0)
        {
            var samples = System.Math.Min(count, (8 - bitOffset) / bitsPerPixel);
            var current = data[offset];
            for (var index = 1; index <= samples; index++)
            {
                var shift = 8 - bitOffset - index * bitsPerPixel;
                var difference = (byte) (current >> shift & this.mask);
                value += difference;
                value &= this.mask;
                if (write) this.SetBits(ref current, value, shift);
                pixelIndex++;
            }

            // Writes the byte back once, after every sample inside it has been updated in the
            // local copy.
            if (write) data[offset] = current;
            bitOffset += samples * bitsPerPixel;
            // Moves to the next byte only once the current one is fully consumed; otherwise the
            // next loop pass continues inside the same byte at the new bit offset.
            if (bitOffset == 8)
            {
                bitOffset = 0;
                offset++;
            }

            count = count - samples;
        }

        // Stored so that the next call for the same row keeps accumulating from this value.
        this.previousValue = value;
    }

    /// <summary>
    /// Replaces just the bits under the mask at the given shift and leaves the neighbouring samples
    /// in the byte unchanged. For example, target 0x31, value 4, shift 0 and mask 0x0F give 0x31
    /// &amp; 0xF0 = 0x30, then 0x30 | 0x04 = 0x34.
    /// </summary>
    private void SetBits(ref byte target, byte value, int shift)
    {
        value <<= shift;
        var shiftedMask = this.mask << shift;
        target &= (byte) (shiftedMask ^ 255);
        target |= value;
    }
}
[Label]
internal sealed class ExistingPageRasterizer:ImageRasterizer3
{
    private SelneNo.Image image;
    private Aspose.Rendering.GarmenixPage page;
    private ArgbColor backgroundColor;

    public ExistingPageRasterizer(SelneNo.Image image, Aspose.Rendering.GarmenixPage page, ArgbColor backgroundColor)
    {
        this.image = image;
        this.page = page;
        this.backgroundColor = backgroundColor;
    }

    /// <summary>
    /// The page size comes from the stored page's own dpte() value, converted to this library's
    /// SizeF.
    /// </summary>
    protected override SelneNo.SizeF GetPageSize()
    {
        return GraphicsConversions.ToAspose(this.page.dpte());
    }

    /// <summary>
    /// Ignores the options, bounds and canvas, and returns the page given to the constructor on
    /// every call.
    /// </summary>
    public override Aspose.Rendering.GarmenixPage CreatePage(SelneNo.ImageOptions.VectorRasterizationOptions options, SelneNo.Rectangle bounds, Aspose.Rendering.GarmenixCanvas canvas)
    {
        return this.page;
    }
}
[Label]
internal sealed class SpatialFilterFactory:IPageSource
{
    public SpatialFilterFactory()
    {

    }

    /// <summary>
    /// Returns a new CadSpatialFilter on each call, so callers never share an instance.
    /// </summary>
    public CadEntity8 GetPage()
    {
        return new CadSpatialFilter();
    }
}
[Label]
internal sealed class TextEntityFactory:IPageProvider
{
    public TextEntityFactory()
    {

    }

    /// <summary>
    /// Returns a new CadTextEntity on each call.
    /// </summary>
    public CadEntity5 GetPage()
    {
        return new CadTextEntity();
    }
}
[Label]
internal sealed partial class DefaultEntity:PlaneSurfaceEntity
{
    /// <summary>
    /// The four matrix lists start empty with capacity 16. WriteEntityData emits one value per
    /// element, so nothing is written for a matrix until values are added.
    /// </summary>
    private System.Collections.Generic.List<double> sweepTransformationMatrix;
    private System.Collections.Generic.List<double> pathTransformationMatrix;
    private System.Collections.Generic.List<double> sweepTransformationMatrix2;
    private System.Collections.Generic.List<double> pathTransformationMatrix2;
    private CadPoint referenceVector;

    public DefaultEntity()
    {
        this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.SWEPTSURFACE);
        this.sweepEntityId = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        this.sweepBinaryDataSize = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        this.sweepBinaryData = (CadBinaryEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310);
        // The empty array makes the binary attribute start with a zero-length value.
        this.sweepBinaryData.SetBinaryValue(new byte[0]);
        this.pathEntityId = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091);
        this.pathBinaryDataSize = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        this.pathBinaryData = (CadBinaryEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310);
        this.pathBinaryData.SetBinaryValue(new byte[0]);
        // The capacity of 16 only reserves room; the list count stays zero.
        this.sweepTransformationMatrix = new System.Collections.Generic.List<double>(16);
        this.pathTransformationMatrix = new System.Collections.Generic.List<double>(16);
        this.draftAngle = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, this, StringTable.GetString(1522673018));
        this.draftStartDistance = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad043, this, StringTable.GetString(1522673018));
        this.draftEndDistance = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad044, this, StringTable.GetString(1522673018));
        this.twistAngle = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad045, this, StringTable.GetString(1522673018));
        this.scaleFactor = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad048, this, StringTable.GetString(1522673018));
        this.alignAngle = (CadDoubleProperty) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad049, this, StringTable.GetString(1522673018));
        this.sweepTransformationMatrix2 = new System.Collections.Generic.List<double>(16);
        this.pathTransformationMatrix2 = new System.Collections.Generic.List<double>(16);
        this.solidFlag = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290, this, StringTable.GetString(1522673018));
        this.sweepAlignmentOption = (CadShortEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, StringTable.GetString(1522673018));
        this.secondaryOption = (CadShortEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, this, StringTable.GetString(1522673018));
        this.alignStart = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad292, this, StringTable.GetString(1522673018));
        this.bank = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad293, this, StringTable.GetString(1522673018));
        this.basePointSet = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad294, this, StringTable.GetString(1522673018));
        this.sweepTransformComputed = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad295, this, StringTable.GetString(1522673018));
        this.pathTransformComputed = (CadBoolEntry) CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad296, this, StringTable.GetString(1522673018));
        this.referenceVector = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011,
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021,
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
        // The reference vector is saved into this entity using the same string-table key as the
        // attributes created above.
        this.referenceVector.SaveTo(StringTable.GetString(1522673018), this);

    }

    public CadDoubleProperty GetAlignAngle()
    {
        return this.alignAngle;
    }

    public void SetAlignAngle(CadDoubleProperty value)
    {
        this.alignAngle = value;
    }

    public CadBoolEntry GetAlignStart()
    {
        return this.alignStart;
    }

    public void SetAlignStart(CadBoolEntry value)
    {
        this.alignStart = value;
    }

    public CadBoolEntry GetBank()
    {
        return this.bank;
    }

    public void SetBank(CadBoolEntry value)
    {
        this.bank = value;
    }

    public CadBoolEntry GetBasePointSet()
    {
        return this.basePointSet;
    }

    public void SetBasePointSet(CadBoolEntry value)
    {
        this.basePointSet = value;
    }

    public CadDoubleProperty GetDraftAngle()
    {
        return this.draftAngle;
    }

    public void SetDraftAngle(CadDoubleProperty value)
    {
        this.draftAngle = value;
    }

    public CadDoubleProperty GetDraftEndDistance()
    {
        return this.draftEndDistance;
    }

    public void SetDraftEndDistance(CadDoubleProperty value)
    {
        this.draftEndDistance = value;
    }

    public CadDoubleProperty GetDraftStartDistance()
    {
        return this.draftStartDistance;
    }

    public void SetDraftStartDistance(CadDoubleProperty value)
    {
        this.draftStartDistance = value;
    }

    public CadInt32EntityProperty GetPathEntityId()
    {
        return this.pathEntityId;
    }

    public void SetPathEntityId(CadInt32EntityProperty value)
    {
        this.pathEntityId = value;
    }

    public CadInt32EntityProperty GetSweepEntityId()
    {
        return this.sweepEntityId;
    }

    public void SetSweepEntityId(CadInt32EntityProperty value)
    {
        this.sweepEntityId = value;
    }

    public CadBinaryEntry GetPathBinaryData()
    {
        return this.pathBinaryData;
    }

    public void SetPathBinaryData(CadBinaryEntry value)
    {
        this.pathBinaryData = value;
    }

    public CadInt32EntityProperty GetPathBinaryDataSize()
    {
        return this.pathBinaryDataSize;
    }

    public void SetPathBinaryDataSize(CadInt32EntityProperty value)
    {
        this.pathBinaryDataSize = value;
    }

    public CadBoolEntry GetPathTransformComputed()
    {
        return this.pathTransformComputed;
    }

    public void SetPathTransformComputed(CadBoolEntry value)
    {
        this.pathTransformComputed = value;
    }

    /// <summary>
    /// Returns the list held by this entity, so items added through it appear in the next
    /// WriteEntityData call.
    /// </summary>
    public System.Collections.Generic.List<double> GetPathTransformationMatrix()
    {
        return this.pathTransformationMatrix;
    }

    public void SetPathTransformationMatrix(System.Collections.Generic.List<double> value)
    {
        this.pathTransformationMatrix = value;
    }

    public System.Collections.Generic.List<double> GetPathTransformationMatrix2()
    {
        return this.pathTransformationMatrix2;
    }

    public void SetPathTransformationMatrix2(System.Collections.Generic.List<double> value)
    {
        this.pathTransformationMatrix2 = value;
    }

    public CadDoubleProperty GetScaleFactor()
    {
        return this.scaleFactor;
    }

    public void SetScaleFactor(CadDoubleProperty value)
    {
        this.scaleFactor = value;
    }

    public CadBoolEntry GetSolidFlag()
    {
        return this.solidFlag;
    }

    public void SetSolidFlag(CadBoolEntry value)
    {
        this.solidFlag = value;
    }

    public CadShortEntry GetSweepAlignmentOption()
    {
        return this.sweepAlignmentOption;
    }

    public void SetSweepAlignmentOption(CadShortEntry value)
    {
        this.sweepAlignmentOption = value;
    }

    public CadShortEntry GetSecondaryOption()
    {
        return this.secondaryOption;
    }

    public void SetSecondaryOption(CadShortEntry value)
    {
        this.secondaryOption = value;
    }

    public CadBinaryEntry GetSweepBinaryData()
    {
        return this.sweepBinaryData;
    }

    public void SetSweepBinaryData(CadBinaryEntry value)
    {
        this.sweepBinaryData = value;
    }

    public CadInt32EntityProperty GetSweepBinaryDataSize()
    {
        return this.sweepBinaryDataSize;
    }

    public void SetSweepBinaryDataSize(CadInt32EntityProperty value)
    {
        this.sweepBinaryDataSize = value;
    }

    public CadBoolEntry GetSweepTransformComputed()
    {
        return this.sweepTransformComputed;
    }

    public void SetSweepTransformComputed(CadBoolEntry value)
    {
        this.sweepTransformComputed = value;
    }

    public System.Collections.Generic.List<double> GetSweepTransformationMatrix()
    {
        return this.sweepTransformationMatrix;
    }

    public void SetSweepTransformationMatrix(System.Collections.Generic.List<double> value)
    {
        this.sweepTransformationMatrix = value;
    }

    public System.Collections.Generic.List<double> GetSweepTransformationMatrix2()
    {
        return this.sweepTransformationMatrix2;
    }

    public void SetSweepTransformationMatrix2(System.Collections.Generic.List<double> value)
    {
        this.sweepTransformationMatrix2 = value;
    }

    public CadDoubleProperty GetTwistAngle()
    {
        return this.twistAngle;
    }

    public void SetTwistAngle(CadDoubleProperty value)
    {
        this.twistAngle = value;
    }

    public CadPoint GetReferenceVector()
    {
        return this.referenceVector;
    }

    public void SetReferenceVector(CadPoint value)
    {
        this.referenceVector = value;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this entity through its VisitEntity65 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity65(this);
    }

    /// <summary>
    /// The call order fixes the order of groups in the DXF output: the common entity data and body
    /// come first, then a marker string, then the sweep and path IDs, sizes and data. After these
    /// come matrices 40 and 41, the six double attributes, matrices 46 and 47, the eight flags and
    /// options, the reference vector's three coordinates, and finally the extended data. Reordering
    /// these calls changes the file layout.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        this.WriteEntity(writer, stream, string.Empty, false);
        this.WriteEntityBody(writer, stream);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673018),
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetSweepEntityId());
        writer.WriteValue(stream, this.GetSweepBinaryDataSize());
        // Binary data is written as group 310 entries of at most 254 bytes each, so larger arrays
        // span several groups.
        writer.WriteByteChunks(this.GetSweepBinaryData().GetBinaryValue(), stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310,
            254);
        writer.WriteValue(stream, this.GetPathEntityId());
        writer.WriteValue(stream, this.GetPathBinaryDataSize());
        writer.WriteByteChunks(this.GetPathBinaryData().GetBinaryValue(), stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310,
            254);
        // Each matrix element is written as its own group code 40 value; the path matrix below
        // does the same with 41.
        foreach (var value in this.GetSweepTransformationMatrix())
            writer.cmfj(stream, 40.ToString(), value,
                SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (var value in this.GetPathTransformationMatrix()) writer.cmfj(stream, 41.ToString(), value,
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetDraftAngle());
        writer.WriteValue(stream, this.GetDraftStartDistance());
        writer.WriteValue(stream, this.GetDraftEndDistance());
        writer.WriteValue(stream, this.GetTwistAngle());
        writer.WriteValue(stream, this.GetScaleFactor());
        writer.WriteValue(stream, this.GetAlignAngle());
        // Matrices 46 and 47 follow the six double attributes, repeating one group per element as
        // with 40 and 41.
        foreach (var value in this.GetSweepTransformationMatrix2()) writer.cmfj(stream, 46.ToString(), value,
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (var value in this.GetPathTransformationMatrix2()) writer.cmfj(stream, 47.ToString(), value,
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetSolidFlag());
        writer.WriteValue(stream, this.GetSweepAlignmentOption());
        writer.WriteValue(stream, this.GetSecondaryOption());
        writer.WriteValue(stream, this.GetAlignStart());
        writer.WriteValue(stream, this.GetBank());
        writer.WriteValue(stream, this.GetBasePointSet());
        writer.WriteValue(stream, this.GetSweepTransformComputed());
        writer.WriteValue(stream, this.GetPathTransformComputed());
        // The reference vector is written as its three separate coordinate attributes rather than
        // as a single point.
        writer.WriteValue(stream, this.GetReferenceVector().GetXSource());
        writer.WriteValue(stream, this.GetReferenceVector().GetYSource());
        writer.WriteValue(stream, this.GetReferenceVector().GetZAttribute());
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
[Label]
internal sealed class Rgb16ColorModel:PsdColorModelBase
{
    public Rgb16ColorModel(ICompressionCodec codec):base(SelneNo.FileFormats.Psd.ColorModes.Rgb, 16, codec)
    {

    }

    /// <summary>
    /// The palette argument is not consulted; a new ColorChannelWriter is returned for any palette.
    /// </summary>
    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette)
    {
        return new ColorChannelWriter();
    }
}
