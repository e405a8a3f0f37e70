using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.ImageOptions;
using SelneNo.Multithreading;

internal sealed class ByteSwappingSampleBuffer : RasterBuffer2 {
    /// <summary>The wrapped buffer.</summary>
    private readonly RasterBuffer2 innerBuffer;

    /// <summary>
    /// Initializes a new instance of the <see cref="ByteSwappingSampleBuffer" /> class.
    /// </summary>
    /// <param name="innerBuffer">
    /// The wrapped buffer.
    /// </param>
    public ByteSwappingSampleBuffer(RasterBuffer2 innerBuffer) : base (innerBuffer.GetSize(), innerBuffer.GetStride()) {
        this.innerBuffer = innerBuffer;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool UsesHorizontalPredictor() {
        return true;
    }

    /// <summary>
    /// Gets the pixel data of the wrapped buffer.
    /// </summary>
    /// <returns>
    /// The <see cref="byte[]" />.
    /// </returns>
    public override byte[] GetPixelData() {
        return innerBuffer.GetPixelData();
    }

    internal override void Encode(byte[] data) {
        // The inner buffer encodes first, and its output is then re-read as big-endian samples and
        // stored back in platform byte order.
        innerBuffer.Encode(data);
        Size size = GetSize();
        int pixelCount = size.Width * size.Height;
        // With no pixels, data stays exactly as the inner encoder left it.
        if (pixelCount == 0) {
            return;
        }

        byte[] result = new byte[data.Length];
        int position = 0;
        // Here the stride holds bits per sample, so 8 gives 1 byte and 16 gives 2; for 100 pixels
        // at 16 bits, 200 bytes are converted.
        int bytesPerSample = innerBuffer.GetStride() >> 3;
        using (MemoryStream stream = new MemoryStream(data)) {
            BigEndianReader4 reader = new BigEndianReader4(stream);
            while (position < pixelCount * bytesPerSample) {
                switch (innerBuffer.GetStride()) {
                    case 8:
                        result[position] = reader.ReadByte();
                        position++;
                        break;
                    case 16:
                        // BitConverter uses platform byte order, so the big-endian value from the
                        // reader is stored in native order.
                        System.Buffer.BlockCopy(System.BitConverter.GetBytes(reader.ReadInt16()), 0, result, position, bytesPerSample);
                        position += bytesPerSample;
                        break;
                    default:
                        throw new System.Exception(StringDecoder.DecodeString(312974519));
                }
            }
        }

        // Copies back into the caller's array, since the caller keeps the reference it passed in.
        System.Buffer.BlockCopy(result, 0, data, 0, result.Length);
    }

    /// <summary>
    /// Writes byte array.
    /// </summary>
    /// <param name="data">
    /// The data.
    /// </param>
    internal override void Decode(byte[] data) {
        if (data.Length != 0) {
            var bitmapArray = new byte[data.Length];
            using (var memStream = new MemoryStream(bitmapArray)) {
                var writer = new EndianBinaryWriter(memStream);
                switch (innerBuffer.GetStride()) {
                case 8:
                    writer.WriteBytes(data, 0, data.Length);
                    break;
                case 16:
                    // Steps two bytes at a time, so with a 16-bit stride data must have even
                    // length, otherwise the last BlockCopy throws.
                    for (var offset = 0; offset < data.Length; offset += 2) {
                        var buff = new byte[2];
                        System.Buffer.BlockCopy(data, offset, buff, 0, 2);
                        // The sample is read in platform order and written through the writer,
                        // which decides the output byte order.
                        writer.WriteInt16(System.BitConverter.ToInt16(buff, 0));
                    }
                    break;
                default:
                    throw new System.Exception(StringDecoder.DecodeString(312974519));
                }

                writer.Flush();
                data = bitmapArray;
            }
        }
        // Empty data skips conversion and reaches the inner buffer unchanged.
        innerBuffer.SetBytes(data);
    }
}

internal sealed class WmfSetPolyFillModeHandler : WmfRecordHandler2 {
    public override void ReadRecord(WmfObject wmfObject, WmfReader reader, WmfRecord record) {
        if (!(wmfObject is WmfSetPolyFillMode fillModeRecord)) {
            throw new System.ArgumentException(GetType().Name + "'s parameter should be of type " + wmfObject.GetType().Name);
        }

        fillModeRecord.PolyFillMode = (WmfPolyFillMode)reader.ReadInt16();
        // The reserved field is read only when the record size exceeds 4.
        if (record.Size > 4) {
            fillModeRecord.Reserved = reader.ReadUInt16();
        }
    }

    public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter writer) {
        if (!(wmfObject is WmfSetPolyFillMode fillModeRecord)) {
            throw new System.ArgumentException(GetType().Name + "'s parameter should be of type " + wmfObject.GetType().Name);
        }

        // Only the fill mode is written; Reserved is never written back, whatever was read.
        writer.WriteShort((byte)(short)fillModeRecord.PolyFillMode);
    }
}

[TagAttribute]
internal class RunLengthIndex {
    private System.Collections.Generic.List<int> itemIndexes;

    private System.Collections.Generic.List<TextFormat> items;

    public RunLengthIndex(TextSettingsReader reader) {
        itemIndexes = new System.Collections.Generic.List<int>();
        items = new System.Collections.Generic.List<TextFormat>();
        Build(reader);
    }

    /// <summary>
    /// Gets the item for the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The item that covers the index, or the first item.</returns>
    public virtual TextFormat GetItemForIndex(int index) {
        int position = GetItemPosition(index);
        // Indexes past the last run fall back to the first format; with no runs at all, items[0]
        // throws.
        if (position < 0) {
            return this.items[0];
        }

        return this.items[position];
    }

    /// <summary>Gets the position in the item list for an index.</summary>
    /// <param name="index">The index.</param>
    /// <returns>The item's position, or -1 if there is none.</returns>
    public virtual int GetItemPosition(int index) {
        if (items == null) {
            return -1;
        }

        // Only the upper bound is checked, so index must be non-negative or the list indexer
        // throws.
        if (index < itemIndexes.Count) {
            return itemIndexes[index];
        }

        return -1;
    }

    private void Build(TextSettingsReader reader) {
        int itemIndex, repeat;
        System.Collections.Generic.List<int> counts = reader.GetParagraphIndexes();
        for (itemIndex = 0; itemIndex < counts.Count; itemIndex++) {
            int count = counts[itemIndex];
            TextFormat format = reader.ReadCharacterFormat(itemIndex);
            items.Add(format);
            // Expands run lengths into one entry per character index: counts [2, 3] give [0, 0, 1,
            // 1, 1] with two formats.
            for (repeat = 0; repeat < count; repeat++) {
                itemIndexes.Add(itemIndex);
            }
        }
    }
}

/// <summary>
/// Represents header frame block
/// </summary>
internal sealed class JpegFrameHeader {
    /// <summary>
    /// Frame type.
    /// </summary>
    private FrameType frameType;

    /// <summary>
    /// Max horizontal sampling factor.
    /// </summary>
    private int maxHorizontalSampling;

    /// <summary>
    /// Number of MCUs in row.
    /// </summary>
    private int mcusInRow;

    /// <summary>
    /// Max vertical sampling factor.
    /// </summary>
    private int maxVerticalSampling;

    /// <summary>
    /// Image width in pixels.
    /// </summary>
    private ushort width;

    /// <summary>
    /// Image height in pixels.
    /// </summary>
    private ushort height;

    /// <summary>
    /// Component infos.
    /// </summary>
    private ComponentInfo[] componentInfos;

    /// <summary>
    /// Sample precision in bits.
    /// </summary>
    private byte bitsPerSample = 8;

    /// <summary>
    /// Initializes a new instance of the <see cref="JpegFrameHeader" /> class.
    /// </summary>
    /// <param name="frameType">
    /// The frame type.
    /// </param>
    /// <param name="componentInfos">
    /// Component infos.
    /// </param>
    public JpegFrameHeader(FrameType frameType, ComponentInfo[] componentInfos) {
        this.frameType = frameType;
        ComponentInfos = componentInfos;
    }

    /// <summary>
    /// Gets the length of a scan line.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    public int BytesPerRow {
        get {
            // Width times bytes per pixel: 100 pixels of three 12-bit components give 100 * 6 =
            // 600 bytes.
            return X * BytesPerPixel;
        }
    }

    /// <summary>
    /// Gets the number of bytes for one pixel.
    /// </summary>
    /// <returns>
    /// The <see cref="byte" />.
    /// </returns>
    public byte BytesPerPixel {
        get {
            return (byte)(BytesPerSample * ComponentInfos.Length);
        }
    }

    /// <summary>
    /// Gets or sets the sample precision in bits.
    /// </summary>
    /// <returns>
    /// The <see cref="byte" />.
    /// </returns>
    public byte BitsPerSample {
        get {
            return bitsPerSample;
        }

        set {
            bitsPerSample = value;
        }
    }

    /// <summary>
    /// Gets the number of bytes in single sample.
    /// </summary>
    /// <returns>
    /// The <see cref="byte" />.
    /// </returns>
    public byte BytesPerSample {
        get {
            // Rounds up to whole bytes: 8 bits give 1, 12 bits give 2.
            return (byte)((BitsPerSample + 7) / 8);
        }
    }

    /// <summary>
    /// Gets or sets the component infos.
    /// </summary>
    /// <returns>
    /// The <see cref="ComponentInfo[]" />.
    /// </returns>
    public ComponentInfo[] ComponentInfos {
        get {
            return componentInfos;
        }

        internal set {
            componentInfos = value;
        }
    }

    /// <summary>
    /// Gets or sets the type of the frame.
    /// </summary>
    /// <returns>
    /// The <see cref="FrameType" />.
    /// </returns>
    public FrameType FrameType {
        get {
            return frameType;
        }

        set {
            frameType = value;
        }
    }

    /// <summary>
    /// Gets or sets the max horizontal sampling factor.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    public int Hmax {
        get {
            return maxHorizontalSampling;
        }

        set {
            maxHorizontalSampling = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="JpegFrameHeader" /> is progressive.
    /// </summary>
    /// <returns>
    /// The <see cref="bool" />.
    /// </returns>
    public bool IsProgressive {
        get {
            // Differential progressive frames also count as progressive.
            return frameType == FrameType.ProgressiveHuffman
                || frameType == FrameType.DifferentialProgressiveHuffman
                || frameType == FrameType.ProgressiveArithmetic
                || frameType == FrameType.DifferentialProgressiveArithmetic;
        }
    }

    /// <summary>
    /// Gets or sets the number of MCUs in row.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    public int McusInRow {
        get {
            return mcusInRow;
        }

        set {
            mcusInRow = value;
        }
    }

    /// <summary>
    /// Gets or sets the  max vertical sampling factor.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    public int Vmax {
        get {
            return maxVerticalSampling;
        }

        set {
            maxVerticalSampling = value;
        }
    }

    /// <summary>
    /// Gets or sets the width of the image in pixels.
    /// </summary>
    /// <returns>
    /// The <see cref="ushort" />.
    /// </returns>
    public ushort X {
        get {
            return width;
        }

        set {
            width = value;
        }
    }

    /// <summary>
    /// Gets or sets the height of the image in pixels.
    /// </summary>
    /// <returns>
    /// The <see cref="ushort" />.
    /// </returns>
    public ushort Y {
        get {
            return height;
        }

        set {
            height = value;
        }
    }

    /// <summary>
    /// Reads a frame header.
    /// </summary>
    /// <param name="reader">
    /// The reader.
    /// </param>
    /// <param name="frameType">
    /// The frame type.
    /// </param>
    /// <returns>
    /// The <see cref="JpegFrameHeader" />.
    /// </returns>
    internal static JpegFrameHeader ReadHeader(JpegStreamReader reader, FrameType frameType) {
        ComponentInfo info;

        ComponentInfo[] infos;

        int componentCount, precision;

        int index, height, width;

        // Skips the segment length; the component count read below determines how many entries
        // follow.
        reader.SkipBytes(2);
        reader.TryReadByte(out precision);
        // Height precedes width, the same order WriteHeader uses.
        reader.TryReadMarker(out height);
        reader.TryReadMarker(out width);
        reader.TryReadByte(out componentCount);

        infos = new ComponentInfo[componentCount];
        for (index = 0; index < componentCount; index++) {
            info = new ComponentInfo();
            int id, samplingFactor, quantizationSelector;

            reader.TryReadByte(out id);
            reader.TryReadByte(out samplingFactor);
            reader.TryReadByte(out quantizationSelector);

            info.Id = (byte)id;
            info.samplingFactor = (byte)samplingFactor;
            info.QuantizationDestinationSelector = (byte)quantizationSelector;
            infos[index] = info;
        }

        // Hmax, Vmax and McusInRow are not read here and stay zero.
        JpegFrameHeader header = new JpegFrameHeader(frameType, infos) {
            BitsPerSample = (byte)precision,
            X = (ushort)width,
            Y = (ushort)height,
            ComponentInfos = infos
        };

        return header;
    }

    /// <summary>
    /// Writes this frame header.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="header">A row header to write.</param>
    internal static void WriteHeader(BigEndianStreamWriter writer, JpegFrameHeader header) {
        // 0xFF followed by the frame type byte forms the start-of-frame marker.
        writer.WriteByte(byte.MaxValue);
        writer.WriteByte((byte)header.FrameType);
        // Segment length counts itself (2), precision (1), height (2), width (2) and component
        // count (1), plus 3 bytes per component: 3 components give 17.
        writer.WriteUInt16BigEndian((ushort)(header.ComponentInfos.Length * 3 + 8));
        writer.WriteByte(header.BitsPerSample);
        writer.WriteUInt16BigEndian(header.Y);
        writer.WriteUInt16BigEndian(header.X);
        writer.WriteByte((byte)header.ComponentInfos.Length);
        foreach (ComponentInfo info in header.ComponentInfos) {
            writer.WriteByte(info.Id);
            writer.WriteByte(info.samplingFactor);
            writer.WriteByte(info.QuantizationDestinationSelector);
        }
    }
}

internal sealed class ReadOnlyTextSetting : ValueBase {
    [System.Runtime.CompilerServices.SpecialName]
    public override string ToDisplayString() {
        return "Compression";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void AssignText(string text) {
        // Assigning through text always throws; this setting can only be displayed.
        throw new CodedException((ushort)15);
    }
}

internal sealed partial class GifExporter : ImageExporterBase {
    // Header of the file
    private GifScreenDescriptor screenDescriptor;

    private GifOptions options;

    private StreamContainer streamContainer;

    private IColorPalette explicitPalette;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName() {
        return "GIF";
    }

    private GifOptions GetOptions() {
        return options;
    }

    private void SetOptions(GifOptions value) {
        // Stores a clone, so later changes to the caller's options do not affect this export.
        options = (GifOptions)value.Clone();
    }

    protected override bool CanExport(Image image, ImageOptionsBase exportOptions) {
        if (!(image is GifImage)) {
            return false;
        }

        if (exportOptions.MultiPageOptions == null) {
            return true;
        }

        // Exports only whole GIF images, either with no multi-page options or with all pages.
        return exportOptions.MultiPageOptions.Mode == MultiPageMode.AllPages;
    }

    protected override bool ShouldStopExport() {
        return false;
    }

    protected override void ExportSingleImage(Image image, Stream stream, ImageOptionsBase exportOptions, Rectangle bounds) {
        GifImage gifImage = (GifImage)image;
        StreamContainer container = streamContainer;
        PdfPageState pageState = new PdfPageState();
        int frameIndex = 0;
        // Iterate GIF blocks
        using (IEnumerator<IGifBlock> blocks = gifImage.GetAllBlocks().GetEnumerator()) {
            while (blocks.MoveNext()) {
                IGifBlock block = blocks.Current;
                GifFrameBlock frameBlock = block as GifFrameBlock;
                if (frameBlock != null) {
                    // Each frame gets its own clone, so its palette and control block settings do
                    // not carry into the next frame.
                    GifOptions frameOptions = (GifOptions)GetOptions().Clone();
                    Rectangle frameBounds = frameOptions.BoundingBox.Value;
                    // Frames entirely outside the bounding box are skipped and do not advance
                    // frameIndex, so the first frame written is still flagged as first.
                    if (!ImageBoundsHelper.IntersectAndOffset(frameBlock.GetBounds(), frameBounds).IsEmptyRect()) {
                        pageState.AttachPage(frameIndex, block as Image);
                        ApplyPalette(frameOptions, frameBlock);
                        frameOptions.SetControlBlock(frameBlock.ControlBlock?.CloneBlock() as GifGraphicsControlBlock);
                        GifFrameBlock.WriteFrame(frameBlock, container, frameBounds, frameOptions, frameIndex++ == 0);
                        pageState.CommitPage();
                    }
                } else if (block is GifGraphicsControlBlock || block is GifApplicationExtensionBlock) {
                    GifApplicationExtensionBlock extensionBlock = block as GifApplicationExtensionBlock;
                    if (extensionBlock != null && (int)extensionBlock.GetExtensionKind() == 0) {
                        block.Save(container.Stream);
                    }
                } else {
                    block.Save(container.Stream);
                }
            }
        }
    }

    protected override void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream, ImageOptionsBase exportOptions, Rectangle bounds) {
        GifOptions frameOptions = (GifOptions)GetOptions().Clone();
        ApplyPalette(frameOptions, image as GifFrameBlock);
        StreamContainer container = streamContainer;
        bool needsTransparency = HasTransparency(frameOptions, image);
        GifGraphicsControlBlock controlBlock = null;
        IAnimationFrame frame = image as IAnimationFrame;
        if (frame != null) {
            controlBlock = new GifGraphicsControlBlock {
                DelayTime = (ushort)(frame.FrameTime / 10)
            };
            // Any other disposal value leaves the block's default.
            switch (frame.DisposalMethod) {
                case AnimationDisposalMethods.Background:
                    controlBlock.DisposalMethod = DisposalMethod.Restore;
                    break;
                case AnimationDisposalMethods.Preserve:
                    controlBlock.DisposalMethod = DisposalMethod.Preserve;
                    break;
                case AnimationDisposalMethods.Previous:
                    controlBlock.DisposalMethod = DisposalMethod.Previous;
                    break;
            }
        } else if (needsTransparency) {
            controlBlock = new GifGraphicsControlBlock {
                DisposalMethod = DisposalMethod.Restore
            };
        }

        frameOptions.SetControlBlock(controlBlock);
        GifFrameBlock.WriteFrame(image, container, bounds, frameOptions, context.GetPageIndex() == 0);
    }

    protected override void BeginExport(Image image, Stream stream, ImageOptionsBase exportOptions, ExporterBase.PageContext context, Rectangle bounds, bool isMultiPage) {
        GifOptions gifOptions = PrepareOptions(exportOptions, bounds);
        IColorPalette palette = gifOptions.Palette;
        // Without an explicit palette the size comes from the color depth: depth 8 gives 256
        // entries.
        int entriesCount = palette != null ? palette.EntriesCount : 1 << gifOptions.GetColorBitDepth();
        bool hasGlobalPalette = gifOptions.GetColorType() == GifColorType.Global;
        byte bitDepth;
        PaletteHelper2.GetBitDepth(entriesCount, out bitDepth);
        byte packedFlags = GifScreenDescriptor.BuildPackedFlags(entriesCount, hasGlobalPalette, gifOptions.IsPaletteSorted, bitDepth);
        int backgroundIndex = GetBackgroundColorIndex(image, gifOptions, palette);
        Rectangle area = gifOptions.BoundingBox.Value;
        screenDescriptor = new GifScreenDescriptor((ushort)area.Width, (ushort)area.Height, packedFlags, (byte)backgroundIndex, gifOptions.PixelAspectRatio);
        streamContainer = new StreamContainer(stream);
        // Screen descriptor, then global palette, then the looping extension; this order puts all
        // three before any frame data.
        screenDescriptor.WriteTo(streamContainer);
        if (hasGlobalPalette) {
            if (palette == null) {
                if (gifOptions.GetPaletteSource() == null) {
                    // A global palette needs either an explicit palette or a palette source to
                    // fill it later.
                    throw new InvalidOperationException();
                }

                // Zero-filled placeholder sized to entriesCount, so the frames land at their final
                // offsets; EndExport later overwrites it with the palette source's colors.
                palette = new ColorPalette(new int[entriesCount]);
            }

            GifHelpers.WritePalette(streamContainer, palette);
        }

        WriteLoopingBlock(gifOptions, streamContainer.Stream);
        WriteAdditionalBlocks(image, exportOptions, streamContainer.Stream, isMultiPage);
    }

    private static byte GetBackgroundColorIndex(Image image, GifOptions gifOptions, IColorPalette palette) {
        int index = gifOptions.BackgroundColorIndex;
        if (image.HasBackgroundColor && palette != null) {
            Color backgroundColor = image.BackgroundColor;
            index = PaletteHelper2.FindNearestIndex(palette, backgroundColor.ToArgb(), false);
        }

        // Throws OverflowException when the index is negative or above 255.
        return checked((byte)index);
    }

    protected override void EndExport(bool completed, ExporterBase.PageContext context) {
        // Checked before the trailer is written, so an interrupted export stops here.
        InterruptHelper.ThrowIfInterrupted(InterruptMonitor.ThreadLocalInstance, StringDecoder.DecodeString(312610945));
        using (StreamContainer container = streamContainer) {
            GifOptions gifOptions = GetOptions();
            if (gifOptions.HasTrailer) {
                // 59 is the GIF trailer byte ';'.
                container.WriteByte(59);
            }

            if (gifOptions.GetPaletteSource() == null) {
                // Truncates the stream at the current position, dropping anything left after the
                // trailer.
                container.Length = container.Position;
                return;
            }

            // The descriptor and the zero-filled placeholder palette from BeginExport are
            // rewritten in place, now that the palette source has seen every frame; the background
            // index is also recomputed against that palette.
            container.SeekBegin();
            IColorPalette palette = gifOptions.GetPaletteSource().GetPalette();
            screenDescriptor.SetBackgroundColorIndex(GetBackgroundColorIndex(GetExportImage(), gifOptions, palette));
            screenDescriptor.WriteTo(container);
            // The palette written here must take the same number of bytes as the placeholder from
            // BeginExport, or frame data after it is overwritten or a gap of stale bytes remains.
            if (gifOptions.GetColorType() == GifColorType.Global) {
                GifHelpers.WritePalette(container, palette);
            }
        }
    }

    /// <summary>
    /// Determines whether the specified options has transparency.
    /// </summary>
    /// <param name="gifOptions">The options.</param>
    /// <param name="image">The image.</param>
    /// <returns>
    ///   <c>true</c> if the specified options has transparency; otherwise, <c>false</c>.
    /// </returns>
    private static bool HasTransparency(GifOptions gifOptions, RasterImage image) {
        return gifOptions.HasTransparentColor != false && (image.HasTransparentColor || image.HasAlpha);
    }

    /// <summary>
    /// Writes the looping block if needed.
    /// </summary>
    /// <param name="gifOptions">The options.</param>
    /// <param name="stream">The stream.</param>
    private static void WriteLoopingBlock(GifOptions gifOptions, Stream stream) {
        // A loop count of 1 means play once, which needs no looping extension.
        if (gifOptions.LoopCount == 1) {
            return;
        }

        // The NETSCAPE2.0 application extension is the one GIF decoders read the loop count from.
        GifApplicationExtensionBlock block = new GifApplicationExtensionBlock {
            ApplicationIdentifier = "NETSCAPE",
            ApplicationAuthenticationCode = Encoding.ASCII.GetBytes("2.0")
        };
        block.SetLoopCount(gifOptions.LoopCount);
        block.Save(stream);
    }

    private void ApplyPalette(GifOptions gifOptions, GifFrameBlock frameBlock) {
        if (frameBlock == null) {
            return;
        }

        // Without an explicit palette the frame's own palette is used; otherwise the global one
        // applies.
        if (explicitPalette == null) {
            gifOptions.UseFramePalette(frameBlock);
            return;
        }

        gifOptions.SetColorType(GifColorType.Global);
    }
}

internal sealed class WmfExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor {
    internal WmfExporterDescriptor() {
        ImageOptionsRegistry.RegisterOptions("Wmf", new WmfOptions(), FileFormat.Wmf);
        // Wmz is registered with compressed WMF options, while SupportedFormat reports only Wmf.
        ImageOptionsRegistry.RegisterOptions("Wmz", new WmfOptions {
            Compress = true
        }, FileFormat.Wmz);
    }

    public FileFormat SupportedFormat {
        get {
            return FileFormat.Wmf;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions) {
        // The image is not inspected; any WmfOptions, Wmz options included, is accepted.
        return exportOptions is WmfOptions;
    }

    public IImageExporter CreateInstance() {
        return new WmfExporter();
    }
}

/// <summary>
/// A CDR object container with an identifier, flags and a number.
/// </summary>
internal sealed class CdrRecord : CdrObjectContainer {
    /// <summary>
    /// The identifier.
    /// </summary>
    private int id;

    /// <summary>
    /// The flags.
    /// </summary>
    private byte[] flags;

    /// <summary>
    /// The number.
    /// </summary>
    private int number;

    /// <summary>
    /// Gets or sets identifier.
    /// </summary>
    public int Id {
        get {
            return id;
        }

        set {
            id = value;
        }
    }

    /// <summary>
    /// Gets or sets object flags.
    /// </summary>
    public byte[] Flags {
        get {
            return flags;
        }

        set {
            flags = value;
        }
    }

    /// <summary>
    /// Gets or sets object number.
    /// </summary>
    public int Number {
        get {
            return number;
        }

        set {
            number = value;
        }
    }
}
