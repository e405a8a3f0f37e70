/*
 * Collects unrelated internal helpers for several image and document formats: PSD argument guards,
 * an in-place 16-bit sample inverter, a list of CAD block header entries, a 1-bit row writer, a
 * PSD loader registry, CDR text layout and drawing, a 4-byte pixel reorderer, a fill settings
 * factory and a DJVM form node. The classes share no state with each other. Most state is per
 * instance, but ImageLoaderRegistry2 fills its static dictionary once, in its static constructor.
 * CdrTextBlock2 expects text to be appended, through SetTextSource or AppendText, before Render or
 * RenderAligned draws the rows.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Guard methods that throw before a layer or index is used, so callers can go on assuming valid
/// input.
/// </summary>
internal static class PsdValidation {
    /// <summary>
    /// Throws ArgumentNullException for a null group and PsdImageException when the group's
    /// container is not this image. The object casts force a reference comparison, so any equality
    /// operator defined on the container types is bypassed.
    /// </summary>
    internal static void EnsureLayerInDocument(PsdLayerGroup group, PsdImage image) {
        if (group == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312894311));
        }
        if ((object)group.Container != (object)image) {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312894330));
        }
    }
    /// <summary>
    /// Throws when the layer already has an index in this image's item list, and the found index is
    /// built into the message. A layer whose container is a different image passes without any
    /// lookup.
    /// </summary>
    internal static void EnsureNoChildIndex(PsdLayer layer, PsdImage image) {
        if (layer == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312894266));
        }
        if ((object)layer.Container == (object)image) {
            int index = new ItemList2(image).IndexOfItem(layer);
            if (index >= 0) {
                throw new ResourceException2(StringDecoder.DecodeString(312894257) + index.ToString() + StringDecoder.DecodeString(312690100));
            }
        }
    }
    /// <summary>
    /// Both bounds are inclusive: with maxIndex 5, the values 0 through 5 pass, while -1 and 6
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    internal static void EnsureIndexInRange(int index, int maxIndex) {
        if (index < 0 || index > maxIndex) {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312894095), (object)index, StringDecoder.DecodeString(312894082) + maxIndex.ToString());
        }
    }
}
/// <summary>
/// Replaces every 16-bit sample with 65535 minus its value, in place, reading and writing in the
/// TIFF byte order. For example, little-endian bytes 0x34 0x12 give 0x1234 (4660), which becomes
/// 60875 (0xEDCB) and is written back as 0xCB 0xED.
/// </summary>
internal sealed class SixteenBitInverter : PackedPixelDecoder {
    private readonly int bytesPerPixel;
    private readonly int samplesPerPixel;
    private readonly bool isLittleEndian;
    public SixteenBitInverter(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds, SelneNo.FileFormats.Tiff.Enums.TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, bounds) {
        // Integer division: 48 bits per pixel gives 6 bytes and 3 samples, while 16 bits gives 2
        // bytes and 1 sample.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        samplesPerPixel = bytesPerPixel / 2;
    }
    /// <summary>
    /// Works one pixel at a time starting at offset, moving by bytesPerPixel after each pixel, so
    /// any pixel bytes beyond samplesPerPixel * 2 are skipped and left unchanged.
    /// </summary>
    protected override void CopyPixels(ref int pixelIndex, byte[] data, int offset, int length, int pixelCount) {
        int pixel, sample;
        ushort value;
        if (isLittleEndian) {
            for (pixel = 0; pixel < pixelCount; pixel++) {
                sample = 0;
                while (sample < samplesPerPixel) {
                    // Little-endian: the byte at the lower address is the low byte of the sample.
                    value = (ushort)(data[offset + 2 * sample + 1] << 8 | data[offset + 2 * sample]);
                    value = (ushort)(65535 - value);
                    data[offset + 2 * sample + 1] = (byte)(value >> 8);
                    data[offset + 2 * sample] = (byte)value;
                    sample++;
                }
                offset += bytesPerPixel;
            }
        } else {
            for (int current = 0; current < pixelCount; current++) {
                for (sample = 0; sample < samplesPerPixel; sample++) {
                    // Big-endian: the byte at the lower address is the high byte of the sample.
                    value = (ushort)(data[offset + 2 * sample] << 8 | data[offset + 2 * sample + 1]);
                    value = (ushort)(65535 - value);
                    data[offset + 2 * sample] = (byte)(value >> 8);
                    data[offset + 2 * sample + 1] = (byte)value;
                }
                offset += bytesPerPixel;
            }
        }
        // Moves the caller's pixel position past the pixels just handled, so the next call resumes
        // after them.
        pixelIndex = pixelIndex + pixelCount;
    }
}
[TagAttribute]
internal sealed class CadTableEntryList : SelneNo.NonGenericList, System.ICloneable {
    private readonly System.Collections.Generic.List<BlockHeaderObject> entries;
    private TableState groupCodes;
    public CadTableEntryList() : base((System.Collections.IList)new System.Collections.Generic.List<BlockHeaderObject>()) {
        // Recovers the same List instance passed to the base constructor, so adds through either
        // view are seen by both.
        entries = (System.Collections.Generic.List<BlockHeaderObject>)(object)list;
        groupCodes = new TableState();
    }
    public TableState CadSymbolTableGroupCodes {
        get {
            return groupCodes;
        }
        set {
            groupCodes = value;
        }
    }
    /// <summary>
    /// The clone gets a new list holding the same entry references, because ToArray copies
    /// references rather than entries, plus its own copy of the group codes made by
    /// TableState.Clone.
    /// </summary>
    public object Clone() {
        CadTableEntryList clone = new CadTableEntryList();
        clone.AddEntries(entries.ToArray());
        clone.CadSymbolTableGroupCodes = (TableState)groupCodes.Clone();
        return clone;
    }
    public void AddEntries(BlockHeaderObject[] items) {
        entries.AddRange(items);
    }
    /// <summary>
    /// Linear scan that returns the first entry whose HardPointerToLayout value equals the name by
    /// string equality, or null when none matches.
    /// </summary>
    public BlockHeaderObject FindByLayerName(string layerName) {
        if (layerName == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312960412));
        }
        foreach (BlockHeaderObject entry in entries) {
            if (entry.HardPointerToLayout.Value == layerName) {
                return entry;
            }
        }
        return null;
    }
}
/// <summary>
/// Packs pixels into a 1-bit-per-pixel buffer while tracking the current row, column and run
/// lengths. Bits are written only for rows at or below top and for columns inside the range from
/// left up to right.
/// </summary>
internal sealed class BitPackedRowWriter : ColorIndexSequence, ChangeCursor {
    private readonly int top;
    private readonly int left;
    private readonly int right;
    private readonly int width;
    private readonly bool invert;
    private int row;
    private int column;
    private int fillValue;
    private byte[] buffer;
    private SelneNo.Rectangle bounds;
    private int bitIndex;
    private int bitCount;
    private int targetRow;
    public BitPackedRowWriter(SelneNo.Rectangle area, int rowWidth, int startRow, bool inverted) : base(rowWidth, inverted) {
        width = rowWidth;
        top = area.Top;
        left = area.Left;
        right = area.Right;
        row = startRow;
        invert = inverted;
        fillValue = 0;
    }
    public bool IsRowStart() {
        return column == 0;
    }
    public bool IsRowEnd() {
        return column >= width;
    }
    public int CurrentRow() {
        return row;
    }
    public bool HasMoreBits() {
        return bitIndex < bitCount;
    }
    /// <summary>
    /// Starts a new row: the column and current color return to zero, and run lengths are cleared
    /// by allocating an array of the same size.
    /// </summary>
    public void NextRow() {
        row++;
        column = 0;
        currentColor = 0;
        runLengths = new int[runLengths.Length];
        runIndex = 0;
    }
    /// <summary>
    /// Credits the rest of the current row to the current run. The fill bit is 0 when the color
    /// matches colors[0] and 1 otherwise; FillToTargetRow then writes that bit up to the target
    /// row.
    /// </summary>
    public void SkipToRow(int rowIndex, int color) {
        runLengths[runIndex] += width - column;
        fillValue = !(color == colors[0]) ? 1 : 0;
        targetRow = rowIndex;
        FillToTargetRow();
    }
    /// <summary>
    /// The run length grows by count, capped at the columns left in the row. The visible part is
    /// clipped to the left/right window. For example, with column 10, count 20, left 15 and right
    /// 25: min(30, 25) - max(10, 15) = 10 bits, further capped by the bits left in the buffer.
    /// </summary>
    public void AdvanceColumns(int count) {
        runLengths[runIndex] += System.Math.Min(count, width - column);
        if (count > 0) {
            if (row >= top) {
                int visible = count;
                visible = System.Math.Min(visible + column, right) - System.Math.Max(column, left);
                visible = System.Math.Min(bitCount - bitIndex, visible);
                if (visible > 0) {
                    int end = bitIndex + visible;
                    while (bitIndex < end) {
                        WriteBit(currentColor);
                        AdvanceBit();
                    }
                }
            }
            // The column advances by the full count even when nothing was visible or written.
            column += count;
        }
    }
    /// <summary>
    /// Writes the fill bit until bitIndex reaches the start of targetRow, measured from bounds.Top
    /// with (right - left) bits per row, or until the buffer ends. Row and column are then derived
    /// back from bitIndex.
    /// </summary>
    private void FillToTargetRow() {
        if (row < targetRow) {
            int boundsTop = bounds.Top;
            for (int remaining = System.Math.Min((targetRow - boundsTop) * (right - left) - bitIndex, bitCount - bitIndex), i = 0; i < remaining; i++) {
                WriteBit(fillValue);
                AdvanceBit();
            }
            row = bitIndex / (right - left) + boundsTop;
            column = bitIndex % (right - left) + bounds.Left;
            // When the fill ends exactly at the start of the target row, the position is moved
            // back to the end of the previous row and the fill value is reset. The next NextRow
            // call then lands on the target row.
            if (column == bounds.Left && targetRow == row) {
                row--;
                column = width;
                fillValue = 0;
            }
        }
    }
    /// <summary>
    /// A buffer row holds buffer.Length / Height bytes, so it may contain padding bits past the
    /// image width. For example, 20 bytes over 10 rows gives 16 bits per row; with a width of 12,
    /// reaching bit 12 jumps bitIndex to 16, the start of the next row.
    /// </summary>
    private void AdvanceBit() {
        bitIndex++;
        int bitsPerRow = buffer.Length / bounds.Height * 8;
        if (bitIndex % bitsPerRow >= bounds.Width) {
            bitIndex = (bitIndex / bitsPerRow + 1) * bitsPerRow;
        }
    }
    /// <summary>
    /// Bit 0 of each byte is its least significant bit. For example, bitIndex 13 addresses byte 1
    /// with mask 0x20. When invert is set, a zero value sets the bit and any other value clears it.
    /// </summary>
    private void WriteBit(int value) {
        bool set = invert ? value == 0 : value > 0;
        int byteIndex = bitIndex / 8;
        int bitOffset = bitIndex % 8;
        if (set) {
            buffer[byteIndex] |= (byte)(1 << bitOffset);
            return;
        }
        // Shift binds tighter than XOR, so the mask is 255 ^ (1 << bitOffset): every bit set
        // except the target bit, which is cleared.
        buffer[byteIndex] &= (byte)(255 ^ 1 << bitOffset);
    }
}
[TagAttribute]
internal static class ImageLoaderRegistry2 {
    private static readonly System.Collections.Generic.Dictionary<PsdImageFormat, IImageLoader3> loaders;
    static ImageLoaderRegistry2() {
        loaders = new System.Collections.Generic.Dictionary<PsdImageFormat, IImageLoader3>();
        IPsdReader[] readers = new IPsdReader[] {
            new PsdImageFactory(),
            new PsdFormatHandler()
        };
        System.Collections.Generic.List<IImageLoader3> list = new System.Collections.Generic.List<IImageLoader3>();
        // Each of the two readers gets one instance of each of the twelve loader types, giving 24
        // loaders in total.
        foreach (IPsdReader reader in readers) {
            list.Add(new IndexedColorTableFactory(reader));
            list.Add(new IndexedPaletteProvider(reader));
            list.Add(new PaletteProvider(reader));
            list.Add(new PaletteFactory4(reader));
            list.Add(new PaletteMapper(reader));
            list.Add(new PaletteConverter(reader));
            list.Add(new IndexedPaletteModel(reader));
            list.Add(new PaletteBrushFactory(reader));
            list.Add(new PaletteFactory(reader));
            list.Add(new ColorPaletteMapper(reader));
            list.Add(new ColorPaletteFactory(reader));
            list.Add(new PaletteTableFactory(reader));
        }
        // Indexer assignment overwrites instead of throwing. When loaders report the same format
        // from CreatePage, the one added later wins, so for a repeated key the instance built on
        // the second reader replaces the first.
        foreach (IImageLoader3 loader in list) {
            loaders[loader.CreatePage()] = loader;
        }
    }
    /// <summary>
    /// The format is passed as the only argument to the resource dispatcher, and the result is cast
    /// to IImageLoader3. The cast throws when a non-null result has another type.
    /// </summary>
    public static IImageLoader3 FindLoader(PsdImageFormat format) {
        object[] args = new object[] { format };
        IImageLoader3 loader = (IImageLoader3)Resources.GetDispatcher().Invoke(Resources.OpenResource(), "<&ZWk1,CUb", args);
        return loader;
    }
    /// <summary>
    /// Looks up the loader for the format and forwards every remaining argument to it unchanged.
    /// </summary>
    public static Image2 Load(PsdImageFormat format, SelneNo.StreamContainer container, long position, PsdHeader header, SelneNo.IColorPalette palette, SelneNo.Sources.StreamSource source, SelneNo.Sources.StreamSource secondarySource, SelneNo.LoadOptions options) {
        IImageLoader3 loader = FindLoader(format);
        Image2 image = loader.Load(container, position, header, palette, source, secondarySource, options);
        return image;
    }
}
/// <summary>
/// List of laid-out text rows for a CDR text block. AppendText turns styled runs into rows of
/// measured items, wrapping them to the block width, and Render draws those rows with a pen, brush
/// and font taken from each item's style.
/// </summary>
internal sealed class CdrTextBlock2 : System.Collections.Generic.List<RowLayout> {
    private readonly int defaultColor;
    private readonly string defaultFontName;
    private readonly float defaultFontSize;
    private readonly int version;
    private SelneNo.SizeF size;
    private CdrTextBlock textBlock;
    public CdrTextBlock2(string fontName, float fontSize, int color, SelneNo.SizeF blockSize, int fileVersion) {
        defaultFontName = fontName;
        defaultFontSize = fontSize;
        defaultColor = color;
        size = blockSize;
        version = fileVersion;
    }
    /// <summary>
    /// Stores the source and appends its parts in order; rows already present are kept, not
    /// cleared.
    /// </summary>
    public void SetTextSource(CdrTextBlock source) {
        textBlock = source;
        foreach (CdrStyleHolder part in source.TextParts) {
            AppendText(part.Text, part.Styles, part.GetStyleIndexes(), part.GetEntries());
        }
    }
    /// <summary>
    /// Row alignment index 2 centers the row (block width 100 and row width 60 add 20 to x), index
    /// 3 moves x left by the row width, and any other index leaves x unchanged. The result keeps x
    /// at origin.X and sets y to origin.Y plus the sum of row heights; an empty block returns
    /// origin.
    /// </summary>
    public SelneNo.PointF Render(CdrRenderContext context, bool applyTransform, SelneNo.PointF origin) {
        if (Count == 0) {
            return origin;
        }
        float x = origin.X;
        float y = origin.Y;
        foreach (RowLayout row in this) {
            switch (row.GetIndex()) {
            case 2:
                x = x + (size.Width - row.GetWidth()) / 2f;
                break;
            case 3:
                x = x - row.GetWidth();
                break;
            }
            foreach (LayerInfo item in row.GetItems()) {
                SelneNo.PointF location = new SelneNo.PointF(x, y);
                SelneNo.RectangleF bounds = new SelneNo.RectangleF(location, new SelneNo.SizeF(item.GetLayerSize().Width, item.GetLayerSize().Height));
                StrokeStyle pen = CdrConversion.CreatePen(item.GetLayerSource().GetOutline(), new TransformMatrix(), 0.75f);
                context.GetRasterization().SetPen(pen);
                context.GetRasterization().SetBrush(CdrConversion.CreateFillBrush(item.GetLayerSource().GetFillStyle(), new SelneNo.RectangleF(bounds.X, bounds.Y, item.GetLayerSource().GetFill().CellHeightPoints, item.GetLayerSource().GetFill().CellHeightPoints), new TransformMatrix(), context.GetPageSettings()));
                context.GetRasterization().SetFont(item.GetLayerSource().GetFill());
                // The transform is cloned, so clamping it below does not change the rasterizer's
                // own transform.
                TransformMatrix transform = context.GetRasterization().GetTransform() == null ? null : context.GetRasterization().GetTransform().Clone();
                // Only for document version 1700 and rows with alignment index 0: the X
                // translation is capped at the context's left edge, while Y and the linear part
                // are kept.
                if (context.GetDocument().Version == 1700 && row.GetIndex() == 0 && transform != null) {
                    float offsetX = transform.M31;
                    float offsetY = transform.M32;
                    if (offsetX > context.GetLeft()) {
                        offsetX = context.GetLeft();
                    }
                    transform = new TransformMatrix(transform.M11, transform.M12, transform.M21, transform.M22, offsetX, offsetY);
                }
                // Items carrying an image are drawn in their own group. The image rectangle is
                // moved up by its height so that it ends at the row's y position instead of
                // starting there.
                if (item.GetLayerOptions() != null) {
                    context.GetRasterization().BeginGroup(transform);
                    bounds.Y -= bounds.Height;
                    context.GetRasterization().DrawImage(bounds, item.GetLayerOptions().GetBaseStream());
                    context.GetRasterization().EndGroup();
                } else {
                    // Text receives the cloned transform only when applyTransform is true;
                    // otherwise null is passed.
                    context.GetRasterization().DrawString(item.GetLayerName(), bounds, applyTransform ? transform : null, true);
                }
                // x moves right by each item's width; it is reset to origin.X after each row.
                x = x + item.GetLayerSize().Width;
            }
            x = origin.X;
            y += row.GetHeight();
        }
        return new SelneNo.PointF(x, y);
    }
    /// <summary>
    /// Draws the rows inside a group, then shifts the whole group vertically. Alignment 1 centers
    /// the text and 2 aligns it to the bottom: with a block height of 100 and a text height of 40
    /// the offset is 30 or 60, and any other value gives 0.
    /// </summary>
    public void RenderAligned(CdrRenderContext context, bool applyTransform, SelneNo.PointF origin, int verticalAlignment) {
        if (Count == 0) {
            return;
        }
        float lineHeight = base[0].GetHeight();
        // The origin moves down by the first row's height before drawing; that same height is
        // subtracted again when the text height is measured.
        origin = new SelneNo.PointF(origin.X, origin.Y + lineHeight);
        context.GetRasterization().BeginGroup(null);
        float textHeight = Render(context, applyTransform, origin).Y;
        textHeight -= context.GetTop() + lineHeight;
        float offset = 0f;
        switch (verticalAlignment) {
        case 1:
            offset = (size.Height - System.Math.Abs(textHeight)) / 2f;
            break;
        case 2:
            offset = size.Height - System.Math.Abs(textHeight);
            break;
        }
        TransformMatrix shift = new TransformMatrix(1f, 0f, 0f, 1f, 0f, offset);
        context.GetRasterization().SetGroupTransform(shift);
        context.GetRasterization().EndGroup();
    }
    /// <summary>
    /// Always begins a new row. A run's lines go into the current row, and a new row is opened
    /// after each of them except the last, so the next run continues on the same row. rowWidth
    /// carries the width already used, so wrapping of the next run accounts for it.
    /// </summary>
    public void AppendText(TextRunList runs, SelneNo.FileFormats.Cdr.Objects.CdrStyle[] styles, System.Collections.Generic.List<int> imageRunIndexes, System.Collections.Generic.List<StreamSegment> images) {
        RowLayout row = new RowLayout();
        Add(row);
        int runIndex = 0;
        float rowWidth = 0f;
        foreach (StyledText run in runs) {
            if (runIndex == 0 && run.Text == StringDecoder.DecodeString(312476153)) {
                run.Text = string.Empty;
            }
            GraphicsStyleState style = CreateStyleState(run, styles);
            System.Collections.Generic.List<string> lines = SplitLines(run.Text.Replace(StringDecoder.DecodeString(312691213), string.Empty).Replace(StringDecoder.DecodeString(312691227), string.Empty), style.GetFill(), size, rowWidth);
            int lineIndex = 0;
            foreach (string line in lines) {
                LayerInfo item = new LayerInfo();
                item.SetLayerSource(style);
                item.SetLayerName(line);
                // Runs whose index appears in imageRunIndexes become an image item that always
                // uses images[0]. Height is ascent * 0.75; for example, ascent 20 gives height 15,
                // a segment length of 30 gives scale 2, and a start index of 40 gives width 20.
                if (images != null && imageRunIndexes != null && images.Count > 0 && imageRunIndexes.IndexOf(runIndex) > -1) {
                    StreamSegment image = images[0];
                    float height = style.GetFill().AscentPoints * 0.75f;
                    float scale = image.GetSegmentLength() / height;
                    float width = image.GetStartIndex() / scale;
                    item.SetLayerSize(new SelneNo.SizeF(width, height));
                    item.SetLayerOptions(image);
                } else {
                    item.SetLayerSize(GeometryConverter2.FromDrawing(style.GetFill().MeasureString(line)));
                }
                row.AddItem(item);
                if (lineIndex < lines.Count - 1) {
                    row = new RowLayout();
                    Add(row);
                }
                rowWidth = row.GetWidth();
                lineIndex++;
            }
            runIndex++;
        }
    }
    /// <summary>
    /// Returns the text unchanged when startWidth plus its measured width is below maxWidth.
    /// Otherwise words are added greedily: an overflowing candidate emits the current line and
    /// starts a new one from the word, while an exact fit emits the candidate itself. startWidth
    /// counts only toward the first line.
    /// </summary>
    private static System.Collections.Generic.List<string> WrapLine(string text, FontSpec font, float maxWidth, float startWidth) {
        System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
        SelneNo.SizeF measured = GeometryConverter2.FromDrawing(font.MeasureString(text));
        if (startWidth + measured.Width < maxWidth) {
            lines.Add(text);
            return lines;
        }
        string current = string.Empty;
        string[] words = text.Split(' ');
        for (int i = 0; i < words.Length; i++) {
            string candidate = current + StringDecoder.DecodeString(312691584) + words[i];
            measured = GeometryConverter2.FromDrawing(font.MeasureString(candidate));
            if (startWidth + measured.Width > maxWidth) {
                lines.Add(current);
                current = words[i];
                startWidth = 0f;
            } else if (startWidth + measured.Width == maxWidth) {
                lines.Add(candidate);
                current = string.Empty;
                startWidth = 0f;
            } else {
                current = candidate;
            }
        }
        if (!string.IsNullOrEmpty(current)) {
            lines.Add(current);
        }
        return lines;
    }
    /// <summary>
    /// Splits on '\n' into paragraphs. Only the first paragraph is wrapped against startWidth, and
    /// later ones start at 0. A block width of zero or less turns wrapping off and returns the
    /// paragraphs as they are.
    /// </summary>
    private static System.Collections.Generic.List<string> SplitLines(string text, FontSpec font, SelneNo.SizeF blockSize, float startWidth) {
        string[] paragraphs = text.Split(new char[] {
            '\n'
        });
        var lines = new System.Collections.Generic.List<string>();
        if (blockSize.Width > 0) {
            float width = startWidth;
            foreach (string paragraph in paragraphs) {
                lines.AddRange(WrapLine(paragraph, font, System.Math.Abs(blockSize.Width), width));
                width = 0f;
            }
        } else {
            lines.AddRange(paragraphs);
        }
        return lines;
    }
    /// <summary>
    /// Builds the font, fill, outline and alignment for a run from its style. StyleId is clamped
    /// into the array: with 5 styles, -3 becomes 0 and 9 becomes 4. Without a usable style, the
    /// default font, alignment 0 and an empty fill are used.
    /// </summary>
    private GraphicsStyleState CreateStyleState(StyledText run, SelneNo.FileFormats.Cdr.Objects.CdrStyle[] styles) {
        GraphicsStyleState state = new GraphicsStyleState();
        int styleIndex = run.StyleId;
        SelneNo.FileFormats.Cdr.Objects.CdrStyle style = null;
        if (styles != null && styles.Length > 0) {
            styleIndex = System.Math.Max(0, styleIndex);
            styleIndex = System.Math.Min(styles.Length - 1, styleIndex);
            style = styles[styleIndex];
        }
        if (style != null) {
            float fontSize;
            SelneNo.FontStyle fontStyle;
            string fontName = style.FontName;
            fontSize = (float)style.FontSize;
            // Files with a version below 1600 store font sizes that are converted with
            // ToPixelUnits; newer versions use the stored size as it is.
            if (version < 1600) {
                fontSize = CdrConversion.ToPixelUnits(fontSize);
            }
            // Any weight above 600 counts as bold; italic and underline are then added as flags.
            fontStyle = style.FontWeight > 600 ? SelneNo.FontStyle.Bold : SelneNo.FontStyle.Regular;
            if (style.IsItalic) {
                fontStyle |= SelneNo.FontStyle.Italic;
            }
            if (style.IsUnderline) {
                fontStyle |= SelneNo.FontStyle.Underline;
            }
            // A missing fill, or one without a first color, is replaced by a solid fill using the
            // block's default color.
            if (style.Fill != null && style.Fill.Color1 != null) {
                state.SetFillStyle(style.Fill);
            } else {
                state.SetFillStyle(new SelneNo.FileFormats.Cdr.Objects.CdrFill());
                state.GetFillStyle().Color1 = new SelneNo.FileFormats.Cdr.Types.CdrColor(){RgbColorValue = defaultColor};
                state.GetFillStyle().FillType = SelneNo.FileFormats.Cdr.Enum.CdrFillType.Solid;
            }
            if (fontName == null) {
                fontName = defaultFontName;
            }
            // A size of exactly zero falls back to the default size, and this check runs after the
            // version conversion.
            if (fontSize == 0) {
                fontSize = defaultFontSize;
            }
            state.SetOrder(style.Align);
            state.SetFill(FontRegistry2.GetDefaultInstance().CreateFont(fontName, fontSize, GeometryConverter2.ToDrawing(fontStyle)));
            state.SetOutline(style.OutLine);
        } else {
            state.SetOrder(0);
            state.SetFill(FontRegistry2.GetDefaultInstance().CreateFont(defaultFontName, defaultFontSize, GeometryConverter2.ToDrawing(SelneNo.FontStyle.Regular)));
            state.SetFillStyle(new SelneNo.FileFormats.Cdr.Objects.CdrFill());
        }
        return state;
    }
}
/// <summary>
/// Collects four input bytes, then writes them in reverse order. For example, input A, B, C, D is
/// written as D, C, B, A. Each call returns the number of bytes written: 4 on every fourth byte and
/// 0 otherwise.
/// </summary>
internal sealed class Rgba32PixelConverter : PixelDecoder {
    private readonly byte[] buffer = new byte[4];
    public Rgba32PixelConverter() {
    }
    public override SelneNo.PixelDataFormat GetPixelFormat() {
        return SelneNo.PixelDataFormat.Rgba32Bpp;
    }
    public override int DecodeByte(byte value, byte[] output, int offset) {
        buffer[currentByte++] = value;
        if (currentByte != 4) {
            return 0;
        }
        output[offset++] = buffer[3];
        output[offset++] = buffer[2];
        output[offset++] = buffer[1];
        output[offset] = buffer[0];
        // Resetting the inherited counter starts collection of the next pixel.
        currentByte = 0;
        return 4;
    }
}
internal sealed class FillSettingsFactory {
    /// <summary>
    /// Default mode sets the default fill resource and Solid mode sets a color context from
    /// ColorFactory.Create(false); any other mode returns null. Both returned scopes are marked as
    /// not owning their contents.
    /// </summary>
    public static ResourceScope CreateFillSettings(FillMode3 mode) {
        ResourceScope scope = new ResourceScope();
        scope.SetOwner(false);
        if (mode == FillMode3.Default) {
            scope.SetResource(FillDefaults.GetDefault());
            return scope;
        }
        if (mode == FillMode3.Solid) {
            scope.SetContext(ColorFactory.Create(false));
            return scope;
        }
        return null;
    }
}
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class DjvmFormatInfo : DjvuFormNode {
    public override BlockKind2 GetFormKind() {
        return BlockKind2.Form_Djvm;
    }
    /// <summary>
    /// The body is left unread: the method consumes no bytes from the reader.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader reader) {
    }
}
