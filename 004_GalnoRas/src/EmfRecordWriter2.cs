/*
 * Serializes fonts, brushes, pens, images and paths into EmfPlusObject records through the stream,
 * primitive writer and record writer of one shared IMetafileContext. Each public Write…Record
 * method takes an index from a counter that cycles from 1 to 63, opens an object record tagged
 * with that index and a record type, writes the body, closes the record and returns the index so
 * that later records can refer to the object. Several bodies write a zero placeholder for a flags
 * or size field and patch it once the optional parts are written. Initialize writes the header
 * record, at most once per instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Object writing vector metafile in native binary format.
/// </summary>
internal sealed class EmfRecordWriter2
{
    /// <summary>
    /// Metafile writer field.
    /// </summary>
    [Index]
    private readonly IMetafileContext context;

    /// <summary>
    /// Set by Initialize so that a repeat call writes no second header.
    /// </summary>
    private bool headerWritten;

    /// <summary>
    /// Current record number field.
    /// </summary>
    private int nextIndex = 1;

    public EmfRecordWriter2(IMetafileContext writer)
    {
        this.context = writer;
    }

    /// <summary>
    /// Wraps the font body in a Font object record and returns the index taken for it.
    /// </summary>
    public int DrawStringRecord(SizedFont font, FontStyle fontStyle)
    {
        var metafileIndex = this.NextIndex();
        this.BeginObjectRecord(RecordType.Font, metafileIndex);
        this.WriteStringBody(font, fontStyle);
        this.EndObjectRecord();
        return metafileIndex;
    }

    public void WriteStringBody(SizedFont font, FontStyle fontStyle)
    {
        this.GetWriter().WriteSignature();
        this.GetWriter().Write(font.GetFontSize());
        this.GetWriter().Write(3);
        this.GetWriter().Write((int)fontStyle);
        this.GetWriter().Write(0);

        // The family name is encoded as UTF-16 and its length is written in characters, not bytes:
        // "Arial" gives 10 bytes and a count of 5, and padding is then computed from the 10 bytes.
        byte[] fontName = Encoding.Unicode.GetBytes(font.GetFamilyName());
        this.GetWriter().Write(fontName.Length / sizeof(char));
        this.GetWriter().WriteBytes(fontName);
        this.GetWriter().WriteAlignmentPadding(fontName.Length);
    }

    /// <summary>
    /// Same record framing as the font record, with a Brush record type and the brush body.
    /// </summary>
    public int WriteBrushRecord(Brush2 brush)
    {
        int metafileIndex = this.NextIndex();
        this.BeginObjectRecord(RecordType.Brush, metafileIndex);
        this.WriteBrushBody(brush);
        this.EndObjectRecord();
        return metafileIndex;
    }

    /// <summary>
    /// The signature is written first, then a numeric code for the brush kind, then the body for
    /// that kind. An unknown kind throws after the signature is already in the stream.
    /// </summary>
    public void WriteBrushBody(Brush2 brush)
    {
        this.GetWriter().WriteSignature();

        switch (brush.GetKind())
        {
            case BrushKind.Solid:
                this.GetWriter().Write(0);
                this.WriteSolidBrush((TargetHolder)brush);
                break;
            case BrushKind.Hatch:
                this.GetWriter().Write(1);
                this.WriteHatchBrush((HatchBrushSettings)brush);
                break;
            case BrushKind.Texture:
                this.GetWriter().Write(2);
                this.WriteTextureBrush((ElementNode5)brush);
                break;
            case BrushKind.LinearGradient:
                this.GetWriter().Write(4);
                this.WriteLinearGradientBrush((BoundedElement2)brush);
                break;
            case BrushKind.PathGradient:
                this.GetWriter().Write(3);
                this.WritePathGradientBrush((PatternBrush)brush);
                break;
            default:
                throw new InvalidOperationException("Unexpected brush type");
        }
    }

    private void WritePathGradientBrush(PatternBrush brush)
    {
        // Remembers where the flags placeholder sits so that PatchInt can overwrite it once the
        // path and blend parts are known.
        long flagsOffset = this.GetStream().Position;
        this.GetWriter().Write(0);
        this.GetWriter().Write((int)brush.GetTilingMode());
        this.GetWriter().WriteTag(brush.GetCenterColor());
        this.GetWriter().WritePoint(brush.GetCenterPoint());
        // A null surround-color array is written as a count of zero with no entries.
        if (brush.GetSurroundColors() != null)
        {
            this.GetWriter().Write(brush.GetSurroundColors().Length);
            for (int i = 0; i < brush.GetSurroundColors().Length; i++)
            {
                this.GetWriter().WriteTag(brush.GetSurroundColors()[i]);
            }
        }
        else
        {
            this.GetWriter().Write(0);
        }

        // The Path flag is always set because a boundary path is always written; blend and
        // transform flags are OR'd in afterwards.
        PropertyFlags flags = PropertyFlags.Path;
        this.WriteSizedPath(brush.GetBoundaryPath());

        flags |= this.WriteBlendProperties(brush);

        this.PatchInt((int)flags, flagsOffset);
    }

    /// <summary>
    /// Writes a path prefixed by its byte size, which is only known after the body is written. If
    /// the body takes 40 bytes, Position ends 44 bytes past sizeOffset, and 44 minus the 4-byte
    /// placeholder gives 40.
    /// </summary>
    private void WriteSizedPath(PathBuilder path)
    {
        long sizeOffset = this.GetStream().Position;
        this.GetWriter().Write(0); // path size
        this.WritePathBody(path);

        long pathSize = this.GetStream().Position - sizeOffset - sizeof(int);
        long end = this.GetStream().Position;
        this.GetStream().Position = sizeOffset;
        this.GetWriter().Write((int)pathSize);
        this.GetStream().Position = end;
    }

    /// <summary>
    /// Overwrites an int that was written earlier, then moves back to the end so that later writes
    /// keep appending instead of overwriting.
    /// </summary>
    private void PatchInt(int value, long offset)
    {
        long end = this.GetStream().Position;
        this.GetStream().Position = offset;
        this.GetWriter().Write(value);
        this.GetStream().Position = end;
    }

    private void WriteLinearGradientBrush(BoundedElement2 brush)
    {
        long flagsOffset = this.GetStream().Position;
        this.GetWriter().Write(0);
        this.GetWriter().Write((int)brush.GetTilingMode());
        this.GetWriter().WriteRectangle(brush.GetBounds());
        this.GetWriter().WriteTag(brush.GetAnchor());
        this.GetWriter().WriteTag(brush.GetAlignment());
        this.GetWriter().WriteTag(brush.GetAnchor());
        this.GetWriter().WriteTag(brush.GetAlignment());
        // The flags come only from the transform and blend data, so a brush with neither keeps a
        // zero flags field.
        PropertyFlags flags = this.WriteBlendProperties(brush);
        this.PatchInt((int)flags, flagsOffset);
    }

    /// <summary>
    /// The transform, if any, is written first. Child gradient stops take precedence over weight
    /// and value samples, so at most one of PresetColors and BlendFactors is set.
    /// </summary>
    private PropertyFlags WriteBlendProperties(SampledNodeBase brush)
    {
        PropertyFlags flags = this.WriteTransformIfAny(brush);
        if (brush.GetChildren() != null)
        {
            flags |= PropertyFlags.PresetColors;
            this.WriteGradientStops(brush.GetChildren());
        }
        else if (brush.GetSampleWeights() != null && brush.GetSampleValues() != null)
        {
            flags |= PropertyFlags.BlendFactors;
            this.WriteBlend(brush.GetSampleWeights(), brush.GetSampleValues());
        }

        return flags;
    }

    /// <summary>
    /// Writes one count followed by two parallel arrays of that length; the count is taken from
    /// factors, and centers is read for exactly that many entries.
    /// </summary>
    private void WriteBlend(float[] factors, float[] centers)
    {
        this.GetWriter().Write(factors.Length);
        for (int i = 0; i < factors.Length; i++)
        {
            this.GetWriter().Write(factors[i]);
        }

        for (int j = 0; j < factors.Length; j++)
        {
            this.GetWriter().Write(centers[j]);
        }
    }

    /// <summary>
    /// Positions and colors are written as two separate runs rather than interleaved, so stop i's
    /// weight and color sit at the same offset in each run.
    /// </summary>
    private void WriteGradientStops(GradientStop2[] values)
    {
        this.GetWriter().Write(values.Length);
        for (int i = 0; i < values.Length; i++)
        {
            this.GetWriter().Write(values[i].Weight);
        }

        for (int j = 0; j < values.Length; j++)
        {
            this.GetWriter().WriteTag(values[j].Color);
        }
    }

    /// <summary>
    /// Unsupported texture settings only produce warnings through the context; writing goes on and
    /// those settings are left out of the output.
    /// </summary>
    private void WriteTextureBrush(ElementNode5 brush)
    {
        if (brush.GetOpacity() > 0f)
        {
            this.context.WriteItem(LogLevel3.Warning, "Texture brush opacity is not supported.");
        }

        if (brush.GetColorMap() != null)
        {
            this.context.WriteItem(LogLevel3.Warning, "Texture brush color map is not supported.");
        }

        RectangleF dstRect = brush.GetImageArea();
        if (!dstRect.IsEmpty)
        {
            this.context.WriteItem(LogLevel3.Warning, "Texture brush image area is not supported.");
        }

        long flagsOffset = this.GetStream().Position;
        this.GetWriter().Write(0);
        this.GetWriter().Write((int)brush.GetTilingMode());
        // The transform is the only optional part here, so the flags are patched before the image
        // body is appended after them.
        PropertyFlags flags = this.WriteTransformIfAny(brush);
        this.PatchInt((int)flags, flagsOffset);
        this.WriteImageBody(brush.GetImageData());
    }

    private void WriteHatchBrush(HatchBrushSettings brush)
    {
        this.GetWriter().Write((int)brush.GetHatchStyle());
        this.GetWriter().WriteTag(brush.GetBackBrush());
        this.GetWriter().WriteTag(brush.GetForeBrush());
    }

    private void WriteSolidBrush(TargetHolder brush)
    {
        this.GetWriter().WriteTag(brush.GetTarget());
    }

    /// <summary>
    /// A null or identity matrix writes nothing and gives no flag, so the reader sees no transform
    /// field.
    /// </summary>
    private PropertyFlags WriteTransformIfAny(BrushTileBase brush)
    {
        if (brush.GetBrush() != null && !brush.GetBrush().IsIdentity)
        {
            this.GetWriter().WriteTransform(brush.GetBrush());
            return PropertyFlags.Transform;
        }

        return PropertyFlags.None;
    }

    /// <summary>
    /// A pen record holds the pen body followed directly by its brush body, inside one object
    /// record.
    /// </summary>
    public int WritePenRecord(Pen2 pen)
    {
        var metafileIndex = this.NextIndex();
        this.BeginObjectRecord(RecordType.Pen, metafileIndex);
        this.WritePenBody(pen);
        this.WriteBrushBody(pen.Brush);
        this.EndObjectRecord();
        return metafileIndex;
    }

    private void WritePenBody(Pen2 pen)
    {
        this.GetWriter().WriteSignature();
        this.GetWriter().Write(0);
        PenFlags penFlags = PenFlags.None;
        // The flags slot is the second int after the signature; a zero is written there now and
        // patched at the end with the flags gathered below.
        long offset = this.context.GetStream().Position;
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(pen.Width);
        // Each optional field is written only when it differs from its default, and in a fixed
        // order, so a reader must use the flags to know which fields follow and in what order.
        if (pen.EndCap != 0)
        {
            penFlags |= PenFlags.EndCap;
            this.GetWriter().Write((int)pen.EndCap);
        }

        if (pen.StartCap != 0)
        {
            penFlags |= PenFlags.StartCap;
            this.GetWriter().Write((int)pen.StartCap);
        }

        if (pen.LineJoin != 0)
        {
            penFlags |= PenFlags.LineJoin;
            this.GetWriter().Write((int)pen.LineJoin);
        }

        // A miter limit close to 10 counts as the default and is left out; the float comparison
        // tolerates rounding.
        if (!FloatComparer.AreClose(pen.MiterLimit, 10f))
        {
            penFlags |= PenFlags.MiterLimit;
            this.GetWriter().Write(pen.MiterLimit);
        }

        if (pen.DashStyle != 0)
        {
            penFlags |= PenFlags.DashStyle;
            this.GetWriter().Write((int)pen.DashStyle);
        }

        if (pen.DashCap != 0)
        {
            penFlags |= PenFlags.DashCap;
            this.GetWriter().Write((int)pen.DashCap);
        }

        if (!FloatComparer.IsZero(pen.DashOffset))
        {
            penFlags |= PenFlags.DashOffset;
            this.GetWriter().Write(pen.DashOffset);
        }

        // A dash pattern is written only for a Custom dash style with a non-null pattern; other
        // styles carry no pattern even if one is set.
        if (pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Custom && pen.DashPattern != null)
        {
            penFlags |= PenFlags.DashPattern;
            this.GetWriter().WriteFloats(pen.DashPattern);
        }

        if (pen.Alignment != 0)
        {
            penFlags |= PenFlags.Alignment;
            this.GetWriter().Write((int)pen.Alignment);
        }

        // Compound widths are written only when the array is non-empty.
        if (pen.CompoundArray.Length != 0)
        {
            penFlags |= PenFlags.CompoundArray;
            this.GetWriter().WriteFloats(pen.CompoundArray);
        }

        this.PatchInt((int)penFlags, offset);
    }

    /// <summary>
    /// Returns the record index together with the image bounds read from the raster data, for
    /// drawing records that need both.
    /// </summary>
    public IndexedRegion WriteImageRecord(byte[] data)
    {
        int metafileIndex = this.NextIndex();
        this.BeginObjectRecord(RecordType.Image, metafileIndex);
        Rectangle bounds = this.WriteImageBody(data);
        this.EndObjectRecord();
        return new IndexedRegion(metafileIndex, bounds);
    }

    private Rectangle WriteImageBody(byte[] rasterImageData)
    {
        this.GetWriter().WriteSignature();
        // The kind is detected from the bytes, and the bounds come from the decoder's raster
        // metrics for the same data.
        MetafileKind2 imageType = DetectKind(rasterImageData);
        RasterMetrics image = ImageDecoder.GetRasterMetrics(rasterImageData);
        Rectangle bounds = new Rectangle(image.GetLeft(), image.GetTop(), image.GetWidth(), image.GetHeight());
        // Padding is measured from this offset so that it covers the type code plus everything the
        // bitmap or metafile writer adds.
        long dataOffset = this.GetStream().Position;
        if (imageType == MetafileKind2.Bitmap)
        {
            this.GetWriter().Write(1);
            this.WriteBitmap(rasterImageData);
        }
        else
        {
            this.GetWriter().Write(2);
            this.WriteMetafile(rasterImageData, imageType, bounds);
        }

        this.GetWriter().WriteAlignmentPadding((int)(this.GetStream().Position - dataOffset));
        return bounds;
    }

    private void WriteBitmap(byte[] bitmapData)
    {
        this.WriteCompressedBitmap(bitmapData);
    }

    /// <summary>
    /// Writes five fixed ints, then the raw image bytes, padded according to their byte length.
    /// </summary>
    private void WriteCompressedBitmap(byte[] rasterImageData)
    {
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(1);
        this.GetWriter().WriteBytes(rasterImageData);
        this.GetWriter().WriteAlignmentPadding(rasterImageData.Length);
    }

    /// <summary>
    /// A plain WMF gets a placeable header built from the destination rectangle, an already
    /// placeable WMF is passed on with its own header, and every other kind is written as type
    /// code, byte length and the raw bytes.
    /// </summary>
    private void WriteMetafile(byte[] rasterImageData, MetafileKind2 type, Rectangle destRectangle)
    {
        switch (type)
        {
            case MetafileKind2.Wmf:
                this.WritePlaceableWmf(rasterImageData, destRectangle);
                break;
            case MetafileKind2.WmfPlaceable:
                this.WriteExistingPlaceableWmf(rasterImageData);
                break;
            default:
                this.GetWriter().Write((int)type);
                this.GetWriter().Write(rasterImageData.Length);
                this.GetWriter().WriteBytes(rasterImageData);
                break;
        }
    }

    /// <summary>
    /// Splits the data after its first 22 bytes and inserts a two-byte zero there; the length
    /// written covers only the bytes after the split.
    /// </summary>
    private void WriteExistingPlaceableWmf(byte[] cacheData)
    {
        this.GetWriter().Write(2);
        this.GetWriter().Write(cacheData.Length - 22);
        this.GetWriter().WriteBytes(cacheData, 0, 22);
        this.GetWriter().Write((short)0);
        this.GetWriter().WriteBytes(cacheData, 22, cacheData.Length - 22);
    }

    /// <summary>
    /// The length written is that of the raw metafile only, not including the header written after
    /// it.
    /// </summary>
    private void WritePlaceableWmf(byte[] metafileData, Rectangle destRect)
    {
        this.GetWriter().Write(2);
        this.GetWriter().Write(metafileData.Length);
        this.WritePlaceableHeader(destRect);
        this.GetWriter().WriteBytes(metafileData);
    }

    private void WritePlaceableHeader(Rectangle destRect)
    {
        // Each header word is written and XOR'd into a running checksum. Negative short
        // coordinates sign-extend into the int's high bits, but the final cast to short keeps only
        // the low 16 bits, which equal the XOR of the ten words.
        int checkSum = this.WriteWithChecksum((ushort)0xCDD7, 0);
        checkSum = this.WriteWithChecksum((ushort)0x9AC6, checkSum);
        checkSum = this.WriteWithChecksum((ushort)0, checkSum);
        checkSum = this.WriteWithChecksum((short)destRect.Left, checkSum);
        checkSum = this.WriteWithChecksum((short)destRect.Top, checkSum);
        checkSum = this.WriteWithChecksum((short)destRect.Right, checkSum);
        checkSum = this.WriteWithChecksum((short)destRect.Bottom, checkSum);
        checkSum = this.WriteWithChecksum((ushort)this.context.GetWidth(), checkSum);
        checkSum = this.WriteWithChecksum((ushort)0, checkSum);
        checkSum = this.WriteWithChecksum((ushort)0, checkSum);
        // The checksum word is followed by a two-byte zero.
        this.GetWriter().Write((short)checkSum);
        this.GetWriter().Write((short)0);
    }

    /// <summary>
    /// The short and ushort overloads differ only in how the value widens to int before the XOR: a
    /// short sign-extends and a ushort zero-extends.
    /// </summary>
    private int WriteWithChecksum(short value, int checkSum)
    {
        this.GetWriter().Write(value);
        return checkSum ^ value;
    }

    private int WriteWithChecksum(ushort value, int checkSum)
    {
        this.GetWriter().Write(value);
        return checkSum ^ value;
    }

    /// <summary>
    /// The byte array is wrapped in a MemoryStream that is disposed as soon as the kind has been
    /// detected.
    /// </summary>
    private static MetafileKind2 DetectKind(byte[] rasterImageData)
    {
        using (MemoryStream imageStream = new MemoryStream(rasterImageData))
        {
            return MapFormat(ImageDecoder.DetectMetafileKind(imageStream));
        }
    }

    /// <summary>
    /// Maps the decoder's kind one-to-one onto the writer's own enum; any other value throws.
    /// </summary>
    private static MetafileKind2 MapFormat(MetafileKind format)
    {
        switch (format)
        {
            case MetafileKind.Wmf:
                return MetafileKind2.Wmf;
            case MetafileKind.WmfPlaceable:
                return MetafileKind2.WmfPlaceable;
            case MetafileKind.Emf:
                return MetafileKind2.Emf;
            case MetafileKind.EmfPlusDual:
                return MetafileKind2.EmfPlusDual;
            case MetafileKind.EmfPlusOnly:
                return MetafileKind2.EmfPlusOnly;
            case MetafileKind.Bitmap:
                return MetafileKind2.Bitmap;
            default:
                throw new InvalidOperationException("Unexpected metafile type");
        }
    }

    public int WritePathRecord(PathBuilder path)
    {
        int metafileIndex = this.NextIndex();
        this.BeginObjectRecord(RecordType.Path, metafileIndex);
        this.WritePathBody(path);
        this.EndObjectRecord();
        return metafileIndex;
    }

    private void WritePathBody(PathBuilder path)
    {
        // Points are written from a copy rendered from the path, while the fill mode is still
        // taken from the original path.
        var cleaned = new PathBuilder2();
        cleaned.Render(path);

        this.GetWriter().WriteSignature();
        this.GetWriter().Write(cleaned.Points.Count); // Point count
        this.GetWriter().Write((path.FillMode == System.Drawing.Drawing2D.FillMode.Winding) ? 8192 : 0); // 0x2000 Winding or 0x0000 Alternate

        foreach (PointF point in cleaned.Points)
        {
            this.GetWriter().WritePoint(point);
        }

        for (int i = 0; i < cleaned.Points.Count; i++)
        {
            PathPointType original = cleaned.PointTypes[i];
            PathPointFlags kind = cleaned.PointFlags[i];

            // The type fills the low four bits and the flags the bits above, so a type of 3 with
            // flags of 2 gives 3 + 32 = 35, and the byte cast keeps the low eight bits.
            int pointType = (int)original + ((int)kind << 4);
            this.GetWriter().Write((byte)pointType);
        }

        // Padding is based on the point count because each point type takes one byte.
        this.GetWriter().WriteAlignmentPadding(cleaned.Points.Count);
    }

    /// <summary>
    /// Calculate and reserve next sequential metafile record index.
    /// </summary>
    private int NextIndex()
    {
        // Indices cycle from 1 to 63: the call that returns 63 resets the counter, so the next
        // call returns 1. Index 0 is used only by the header record, which does not go through
        // this method.
        const int maxIndex = 63;

        int current = this.nextIndex;
        this.nextIndex++;
        if (this.nextIndex > maxIndex)
        {
            this.nextIndex = 1;
        }

        return current;
    }

    /// <summary>
    /// Write record type constant and metafile index.
    /// </summary>
    /// <param name="recordType">Type of record.</param>
    /// <param name="index">Metafile index serving as id or object identifier.</param>
    private void BeginObjectRecord(RecordType recordType, int index)
    {
        // The record type goes in the high byte and the index in the low byte: index 5 with type 3
        // gives 0x0305. Because indices never exceed 63 they fit in the low byte, and unchecked
        // discards anything above 16 bits.
        ushort value = unchecked((ushort)(index + ((int)recordType << 8)));
        this.GetRecordWriter().BeginRecord(EmfRecordType.EmfPlusObject, value);
    }

    private void EndObjectRecord()
    {
        this.GetRecordWriter().EndRecord();
    }

    /// <summary>
    /// Always returns 0; only the first call writes the header.
    /// </summary>
    public int Initialize()
    {
        if (!this.headerWritten)
        {
            this.WriteHeaderRecord();
            this.headerWritten = true;
        }

        return 0;
    }

    private void WriteHeaderRecord()
    {
        // The header takes index 0 directly, so the counter used for object records is left
        // unchanged.
        this.BeginObjectRecord(RecordType.Header, 0);
        this.WriteHeaderBody();
        this.EndObjectRecord();
    }

    private void WriteHeaderBody()
    {
        this.GetWriter().WriteSignature();
        this.GetWriter().Write(26628);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(4205445120u);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0f);
        this.GetWriter().Write(0f);
        this.GetWriter().Write(1f);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
        this.GetWriter().Write(0);
    }

    /// <summary>
    /// The stream, primitive writer and record writer are all taken from the shared context on each
    /// call and are not cached.
    /// </summary>
    private Stream GetStream()
    {
        return this.context.GetStream();
    }

    private BinaryPayloadWriter2 GetWriter()
    {
        return this.context.GetPrimitiveWriter();
    }

    private EmfRecordWriter GetRecordWriter()
    {
        return this.context.GetContextWriter();
    }
}
