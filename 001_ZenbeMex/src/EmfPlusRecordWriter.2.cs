/// <summary>
/// Writes drawing objects (fonts, brushes, pens, images, paths and a string format) as object
/// records. Values go through the context's binary writer into the context's output stream, and the
/// context's record writer frames each record. Each public Create method takes an id from a counter
/// that cycles through 1 to 63. It then opens a record whose flags pack the id and type, writes the
/// payload, closes the record and returns the id. Many payloads first write a placeholder int and
/// later overwrite it, through PatchInt, with flags gathered while the optional fields were
/// written. Readers depend on those flag bits to know which fields follow.
/// </summary>
internal sealed class EmfPlusRecordWriter {
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly RenderContext4 context;

    private bool headerWritten;

    private int nextObjectId;

    public EmfPlusRecordWriter(RenderContext4 context) {
        this.context = context;
        // Ids start at 1. Id 0 is used only by the string format object that WriteHeaderOnce
        // writes.
        nextObjectId = 1;
    }

    public int CreateFontObject(FontBase font) {
        int id = NextObjectId();
        BeginObject(RecordTypeCode.Font, id);
        WriteFontData(font);
        EndObject();
        return id;
    }

    public void WriteFontData(FontBase font) {
        System.Drawing.FontStyle style = ValueConverter9.fbyz(font);
        string familyName = ValueConverter9.fbyz(font.cfvr());
        // The name is encoded as UTF-16, so the count written below is in characters: a
        // 5-character family name gives 10 bytes and a count of 5. The padding call receives the
        // raw byte count.
        byte[] nameBytes = System.Text.Encoding.Unicode.GetBytes(familyName);
        Writer().WriteMarker();
        Writer().WriteValue(font.cfvw());
        Writer().WriteValue(3);
        Writer().WriteValue((int)style);
        Writer().WriteValue(0);
        Writer().WriteValue(nameBytes.Length / 2);
        Writer().WriteValue(nameBytes);
        Writer().WritePadding(nameBytes.Length);
    }

    public int CreateBrushObject(FillSource2 fill,System.Drawing.RectangleF bounds) {
        int id = NextObjectId();
        BeginObject(RecordTypeCode.Brush, id);
        WriteBrushData(fill, bounds);
        EndObject();
        return id;
    }

    public void WriteBrushData(FillSource2 fill,System.Drawing.RectangleF bounds) {
        Writer().WriteMarker();
        // Each brush kind writes its type number and then its own data. Both radial and path
        // gradients write 3; a radial gradient is first converted with BrushFactory.ehsc against
        // the given bounds. Any other kind throws InvalidOperationException after the marker has
        // already been written.
        switch(fill.efxw()) {
        case ShapeKind2.Solid:
            Writer().WriteValue(0);
            WriteSolid((SolidFill)(fill));
            break;
        case ShapeKind2.Hatch:
            Writer().WriteValue(1);
            WriteHatch((HatchBrushData)(fill));
            break;
        case ShapeKind2.Texture:
            Writer().WriteValue(2);
            WriteTexture((BrushTarget)(fill));
            break;
        case ShapeKind2.LinearGradient:
            Writer().WriteValue(4);
            WriteLinearGradient((GradientSource)(fill));
            break;
        case ShapeKind2.RadialGradient:
            Writer().WriteValue(3);
            WritePathGradient(BrushFactory.ehsc((TextureBrush2)(fill), bounds));
            break;
        case ShapeKind2.PathGradient:
            Writer().WriteValue(3);
            WritePathGradient((BitmapImage)(fill));
            break;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076964569));
        }
    }

    private void WritePathGradient(BitmapImage gradient) {
        // start marks the placeholder int. After the optional sections are written, the
        // placeholder is overwritten with the collected flags.
        System.Int64 start = Output().Position;
        Writer().WriteValue(0);
        Writer().WriteValue((int)gradient.byju());
        // A null center color falls back to ColorValue2.dibu. A null surround-color array is
        // written as a count of 1 followed by that same color.
        Writer().WriteValue(gradient.dohw() ?? ColorValue2.dibu);
        Writer().WriteValue(gradient.dohu());
        if (gradient.dohv() != null) {
            Writer().WriteValue(gradient.dohv().Length);
            for(int index = 0; index < gradient.dohv().Length; index++) {
                Writer().WriteValue(gradient.dohv()[index]);
            }
        }
        else {
            Writer().WriteValue(1);
            Writer().WriteValue(ColorValue2.dibu);
        }
        // The Path bit is set unconditionally because the boundary here is always written as a
        // path. Transform and blend bits are ORed in afterwards.
        RecordFlags flags = RecordFlags.Path;
        WriteBoundaryPath(gradient.doht());
        flags |= WriteBrushOptions((BrushOptions)(gradient));
        PatchInt((System.Int32)(flags), start);
    }

    private void WriteBoundaryPath(PathData path) {
        // Writes a length-prefixed block: a placeholder, then the path data, then a seek back to
        // store the size, then a return to the end. For example, if the placeholder sits at 100
        // and writing ends at 164, the size stored is 164 - 100 - 4 = 60, which leaves out the
        // 4-byte length field itself.
        System.Int64 start = Output().Position;
        Writer().WriteValue(0);
        WritePathData(path);
        System.Int64 size = Output().Position - start - 4;
        System.Int64 end = Output().Position;
        Output().Position = start;
        Writer().WriteValue((int)size);
        Output().Position = end;
    }

    /// <summary>
    /// The stream position is saved and restored, so later writes continue at the end rather than
    /// after the patched int.
    /// </summary>
    private void PatchInt(System.Int32 value,System.Int64 position) {
        System.Int64 current = Output().Position;
        Output().Position = position;
        Writer().WriteValue(value);
        Output().Position = current;
    }

    private void WriteLinearGradient(GradientSource gradient) {
        System.Int64 start = Output().Position;
        Writer().WriteValue(0);
        Writer().WriteValue((int)gradient.byju());
        Writer().WriteValue(gradient.dspv());
        Writer().WriteValue(gradient.dspw());
        Writer().WriteValue(gradient.dspx());
        Writer().WriteValue(gradient.dspw());
        Writer().WriteValue(gradient.dspx());
        RecordFlags flags = WriteBrushOptions((BrushOptions)(gradient));
        PatchInt((System.Int32)(flags), start);
    }

    private RecordFlags WriteBrushOptions(BrushOptions options) {
        RecordFlags flags = WriteTransform((ColoredBase)(options));
        // Preset colors take precedence over blend factors. Blend factors are written only when
        // both arrays are non-null. If neither applies, no extra flag is set and nothing is
        // written.
        if (options.csje() != null) {
            flags |= RecordFlags.PresetColors;
            WritePresetColors(options.csje());
        }
        else if (options.csjf() != null && options.csjg() != null) {
            flags |= RecordFlags.BlendFactors;
            WriteBlendFactors(options.csjf(), options.csjg());
        }
        return flags;
    }

    /// <summary>
    /// Writes the count, then every position, then every factor. Both loops use positions.Length,
    /// so a factors array shorter than positions throws IndexOutOfRangeException partway through
    /// the write.
    /// </summary>
    private void WriteBlendFactors(System.Single[] positions,System.Single[] factors) {
        Writer().WriteValue(positions.Length);
        for(int index = 0; index < positions.Length; index++) {
            Writer().WriteValue(positions[index]);
        }
        for(int index = 0; index < positions.Length; index++) {
            Writer().WriteValue(factors[index]);
        }
    }

    /// <summary>
    /// Writes the count, then each stop's etqt() value, then each stop's etqs() value, as two
    /// separate runs.
    /// </summary>
    private void WritePresetColors(GradientStop3[] stops) {
        Writer().WriteValue(stops.Length);
        for(int index = 0; index < stops.Length; index++) {
            Writer().WriteValue(stops[index].etqt());
        }
        for(int index = 0; index < stops.Length; index++) {
            Writer().WriteValue(stops[index].etqs());
        }
    }

    private void WriteTexture(BrushTarget texture) {
        // Each of these three texture settings only produces a warning on the context; writing
        // carries on without it.
        if (texture.armn() > 0) {
            context.WriteEntry(LogLevel.Warning, StringTable2.Lookup(-2076964541));
        }
        if (texture.armo() != null) {
            context.WriteEntry(LogLevel.Warning, StringTable2.Lookup(-2076964451));
        }
        System.Drawing.RectangleF area = texture.armp();
        if (!area.IsEmpty) {
            context.WriteEntry(LogLevel.Warning, StringTable2.Lookup(-2076964435));
        }
        // Only the Transform bit can end up in this placeholder. The image data is written after
        // the patch, so it follows the flags and the optional transform.
        System.Int64 start = Output().Position;
        Writer().WriteValue(0);
        Writer().WriteValue((int)texture.byju());
        RecordFlags flags = WriteTransform((ColoredBase)(texture));
        PatchInt((System.Int32)(flags), start);
        WriteImageData(texture.armm());
    }

    private void WriteHatch(HatchBrushData hatch) {
        Writer().WriteValue((int)hatch.bcxr());
        Writer().WriteValue(hatch.bcxs());
        Writer().WriteValue(hatch.bcxt());
    }

    private void WriteSolid(SolidFill fill) {
        Writer().WriteValue(fill.ezvh());
    }

    private RecordFlags WriteTransform(ColoredBase source) {
        // A transform is written only when it is non-null and its elga() check returns false.
        // Otherwise nothing is written and no flag is returned.
        if (source.byjt() != null && !source.byjt().elga()) {
            Writer().WriteValue(source.byjt());
            return RecordFlags.Transform;
        }
        return RecordFlags.None;
    }

    /// <summary>
    /// Both the pen data and the brush of the pen's fill go into the same Pen record, pen data
    /// first.
    /// </summary>
    public int CreatePenObject(NodeWriter2 pen,System.Drawing.RectangleF bounds) {
        int id = NextObjectId();
        BeginObject(RecordTypeCode.Pen, id);
        WritePenData(pen);
        WriteBrushData(pen.ceee(), bounds);
        EndObject();
        return id;
    }

    private void WritePenData(NodeWriter2 pen) {
        Writer().WriteMarker();
        Writer().WriteValue(0);
        PenFlags flags = PenFlags.None;
        // The flag slot is the second int after the marker. The first zero comes before it, and
        // another zero follows it before the width.
        System.Int64 start = context.GetOutput().Position;
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(pen.ceea());
        // Each optional field is written only when it differs from its default, and its matching
        // bit is set at the same time. Fields therefore appear in this fixed order, with absent
        // ones skipped entirely.
        if ((int)pen.ceeb() != 0) {
            flags |= PenFlags.StartCap;
            Writer().WriteValue((int)pen.ceeb());
        }
        if ((int)pen.ceec() != 0) {
            flags |= PenFlags.EndCap;
            Writer().WriteValue((int)pen.ceec());
        }
        if ((int)pen.ceed() != 0) {
            flags |= PenFlags.Join;
            Writer().WriteValue((int)pen.ceed());
        }
        // The miter limit is compared with 10 by MathUtil.efpg and written only when that check
        // fails.
        if (!MathUtil.efpg(pen.ceef(), 10)) {
            flags |= PenFlags.MiterLimit;
            Writer().WriteValue(pen.ceef());
        }
        if (pen.ceei() != System.Drawing.Drawing2D.DashStyle.Solid) {
            flags |= PenFlags.LineStyle;
            Writer().WriteValue((int)pen.ceei());
        }
        if ((int)pen.ceeh() != 0) {
            flags |= PenFlags.DashedLineCap;
            Writer().WriteValue((int)pen.ceeh());
        }
        if (!MathUtil.efpi(pen.ceeg())) {
            flags |= PenFlags.DashedLineOffset;
            Writer().WriteValue(pen.ceeg());
        }
        // A custom dash pattern is written only when the style is Custom and the array is
        // non-null. With a Custom style but no array, the flag stays clear.
        if (pen.ceei() == System.Drawing.Drawing2D.DashStyle.Custom && pen.ceek() != null) {
            flags |= PenFlags.DashedLine;
            Writer().WriteValue(pen.ceek());
        }
        if ((int)pen.cedz() != 0) {
            flags |= PenFlags.Alignment;
            Writer().WriteValue((int)pen.cedz());
        }
        // ceel() is dereferenced directly, so it must return an array; an empty array just omits
        // the field.
        if (pen.ceel().Length > 0) {
            flags |= PenFlags.CompoundLine;
            Writer().WriteValue(pen.ceel());
        }
        PatchInt((System.Int32)(flags), start);
    }

    public IndexedBounds CreateImageObject(System.Byte[] imageBytes) {
        int id = NextObjectId();
        BeginObject(RecordTypeCode.Image, id);
        System.Drawing.Rectangle bounds = WriteImageData(imageBytes);
        EndObject();
        return new IndexedBounds(id, bounds);
    }

    private System.Drawing.Rectangle WriteImageData(System.Byte[] imageBytes) {
        Writer().WriteMarker();
        // The byte array is both sniffed for its kind and fully decoded for its bounds. A kind
        // outside the mapped set throws from ToImageKind.
        ImageKind2 kind = DetectImageKind(imageBytes);
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(imageBytes);
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(info.beys(), info.beyt(), info.beyw(), info.beyx());
        // start is taken before the type int, so the padding length includes that int as well as
        // the image data.
        System.Int64 start = Output().Position;
        if (kind == ImageKind2.Raster) {
            Writer().WriteValue(1);
            WriteBitmap(imageBytes);
        }
        else {
            Writer().WriteValue(2);
            WriteMetafile(imageBytes, kind, bounds);
        }
        Writer().WritePadding((int)(Output().Position - start));
        return bounds;
    }

    private void WriteBitmap(System.Byte[] imageBytes) {
        WriteCompressedBitmap(imageBytes);
    }

    private void WriteCompressedBitmap(System.Byte[] imageBytes) {
        // Four zero ints and a 1 come before the raw image bytes. The bytes are written unchanged
        // and then padded by their length.
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(1);
        Writer().WriteValue(imageBytes);
        Writer().WritePadding(imageBytes.Length);
    }

    private void WriteMetafile(System.Byte[] imageBytes,ImageKind2 kind,System.Drawing.Rectangle bounds) {
        switch(kind) {
        case ImageKind2.Wmf:
            WriteWmfWithHeader(imageBytes, bounds);
            break;
        case ImageKind2.PlaceableWmf:
            WritePlaceableMetafile(imageBytes);
            break;
        // This branch handles Emf, EmfPlusDual and EmfPlusOnly. It writes the enum value, the byte
        // length and then the bytes unchanged.
        default:
            Writer().WriteValue((int)(kind));
            Writer().WriteValue(imageBytes.Length);
            Writer().WriteValue(imageBytes);
            break;
        }
    }

    /// <summary>
    /// The first 22 bytes are copied, an extra Int16 zero is inserted, and then the rest follows.
    /// The length field counts only the bytes after those first 22, so the input must be at least
    /// 22 bytes long.
    /// </summary>
    private void WritePlaceableMetafile(System.Byte[] imageBytes) {
        Writer().WriteValue(2);
        Writer().WriteValue(imageBytes.Length - 22);
        Writer().WriteValue(imageBytes, 0, 22);
        Writer().WriteValue((System.Int16)(0));
        Writer().WriteValue(imageBytes, 22, imageBytes.Length - 22);
    }

    /// <summary>
    /// A plain WMF gets a header built from the bounds ahead of its bytes. The length field still
    /// holds only the original byte count.
    /// </summary>
    private void WriteWmfWithHeader(System.Byte[] imageBytes,System.Drawing.Rectangle bounds) {
        Writer().WriteValue(2);
        Writer().WriteValue(imageBytes.Length);
        WritePlaceableHeader(bounds);
        Writer().WriteValue(imageBytes);
    }

    private void WritePlaceableHeader(System.Drawing.Rectangle bounds) {
        // Every header field is XORed into a running checksum as it is written. Bounds are
        // truncated to Int16 and the X scale to UInt16. The final checksum is written as Int16,
        // followed by a zero Int16.
        int checksum = WriteChecksummed((System.UInt16)(52695), 0);
        checksum = WriteChecksummed((System.UInt16)(39622), checksum);
        checksum = WriteChecksummed((System.UInt16)(0), checksum);
        checksum = WriteChecksummed((System.Int16)(bounds.Left), checksum);
        checksum = WriteChecksummed((System.Int16)(bounds.Top), checksum);
        checksum = WriteChecksummed((System.Int16)(bounds.Right), checksum);
        checksum = WriteChecksummed((System.Int16)(bounds.Bottom), checksum);
        checksum = WriteChecksummed((System.UInt16)(context.GetScaleX()), checksum);
        checksum = WriteChecksummed((System.UInt16)(0), checksum);
        checksum = WriteChecksummed((System.UInt16)(0), checksum);
        Writer().WriteValue((System.Int16)(checksum));
        Writer().WriteValue((System.Int16)(0));
    }

    /// <summary>
    /// A negative Int16 is sign-extended before the XOR; for example, -1 contributes all 32 bits
    /// set. Because the caller writes only the low 16 bits, the result matches an XOR over 16-bit
    /// values.
    /// </summary>
    private System.Int32 WriteChecksummed(System.Int16 value,System.Int32 checksum) {
        Writer().WriteValue(value);
        return checksum ^ value;
    }

    private System.Int32 WriteChecksummed(System.UInt16 value,System.Int32 checksum) {
        Writer().WriteValue(value);
        return checksum ^ value;
    }

    private static ImageKind2 DetectImageKind(System.Byte[] imageBytes) {
        // The temporary stream wraps the caller's array and is disposed once the kind has been
        // read.
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(imageBytes)) {
            return ToImageKind(ImageCodecHelper.DetectVectorOrExecutable(stream));
        }
    }

    private static ImageKind2 ToImageKind(ExecutableKind kind) {
        switch(kind) {
        case ExecutableKind.Wmf:
            return ImageKind2.Wmf;
        case ExecutableKind.PlaceableWmf:
            return ImageKind2.PlaceableWmf;
        case ExecutableKind.Emf:
            return ImageKind2.Emf;
        case ExecutableKind.EmfPlusDual:
            return ImageKind2.EmfPlusDual;
        case ExecutableKind.EmfPlusOnly:
            return ImageKind2.EmfPlusOnly;
        case ExecutableKind.Raster:
            return ImageKind2.Raster;
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076964356));
        }
    }

    public int CreatePathObject(PathData path) {
        int id = NextObjectId();
        BeginObject(RecordTypeCode.Path, id);
        WritePathData(path);
        EndObject();
        return id;
    }

    private void WritePathData(PathData path) {
        PathGeometryBuilder builder = new PathGeometryBuilder();
        builder.AppendTo(path);
        Writer().WriteMarker();
        Writer().WriteValue(builder.Points().Count);
        // The fill mode is reduced to a flag word: 8192 for Winding and 0 for any other mode.
        Writer().WriteValue(path.aehb() == System.Drawing.Drawing2D.FillMode.Winding ? 8192 : 0);
        foreach(System.Drawing.PointF point in builder.Points()) {
            Writer().WriteValue(point);
        }
        for(int index = 0; index < builder.Points().Count; index++) {
            PathPointKind kind = builder.PointKinds()[index];
            PathPointMarkers markers = builder.SegmentTypes()[index];
            // Each point's type byte holds the kind in the low 4 bits and the markers shifted left
            // by 4. For example, kind 3 with markers 2 gives 3 + 32 = 35. Values that do not fit
            // in 4 bits would spill over or be cut off by the byte cast.
            int typeByte = (int)(kind) + ((int)(markers) << 4);
            Writer().WriteValue((System.Byte)(typeByte));
        }
        // One type byte is written per point, so the point count equals the length of the type
        // array to pad.
        Writer().WritePadding(builder.Points().Count);
    }

    /// <summary>
    /// Returns ids 1 to 63 in rotation. For example, when the counter is 63 this call returns 63,
    /// and the counter goes to 64 and is reset to 1. Ids are therefore reused after 63 objects.
    /// </summary>
    private int NextObjectId() {
        int id = nextObjectId;
        nextObjectId++;
        if (nextObjectId > 63) {
            nextObjectId = 1;
        }
        return id;
    }

    private void BeginObject(RecordTypeCode type,int id) {
        // The id fills the low byte and the type code is shifted above it. For example, id 5 with
        // type code 2 gives 5 + 512 = 517. Ids stay at or below 63, so they never overlap the type
        // bits.
        System.UInt16 flags = (System.UInt16)(id + ((int)(type) << 8));
        RecordWriter().BeginRecord(RecordAction.Object, flags);
    }

    private void EndObject() {
        RecordWriter().EndRecord();
    }

    /// <summary>
    /// The string format object is written only on the first call. Every call returns 0, which is
    /// the id used for that object.
    /// </summary>
    public int WriteHeaderOnce() {
        if (!headerWritten) {
            WriteStringFormatObject();
            headerWritten = true;
        }
        return 0;
    }

    private void WriteStringFormatObject() {
        BeginObject(RecordTypeCode.StringFormat, 0);
        WriteStringFormatData();
        EndObject();
    }

    private void WriteStringFormatData() {
        Writer().WriteMarker();
        Writer().WriteValue(26628);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(4205445120);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0f);
        Writer().WriteValue(0f);
        Writer().WriteValue(1f);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
        Writer().WriteValue(0);
    }

    /// <summary>
    /// These helpers fetch the stream and writers from the context on every call rather than
    /// caching them.
    /// </summary>
    private System.IO.Stream Output() {
        return context.GetOutput();
    }

    private BinaryRecordWriter Writer() {
        return context.GetFloatWriter();
    }

    private EmfPlusRecordWriter2 RecordWriter() {
        return context.GetObjectWriter();
    }

}
