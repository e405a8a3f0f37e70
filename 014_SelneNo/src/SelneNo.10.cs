/// <summary>
/// Turns a parsed syntax tree into a chain of filters, and decodes the JPEG-compressed tiles of a
/// TIFF image. ExpressionParser2 walks a node's children and folds each recognised child into one
/// filter with Combine. Call nodes become codecs through NamedCodecBase.Create, and their operands
/// become text tokens, LengthValue, SizedOperand or NamedValue2 values. CmxImageDescriptor detects
/// CMX streams and creates their loader, and PayloadReader fills a RawDataBlock3 byte by byte from
/// a bit reader. TiffTileLoader2 gives a region to PartialRawDataTiler with itself as the tile
/// sink; DecodeTile decodes one tile and reports its pixels to the caller's loader at image
/// coordinates.
/// </summary>
internal sealed class ExpressionParser2
{
    /// <summary>
    /// Nodes named 68 or 40 are parsed as a sequence; any other name raises DecodeException2, with
    /// the name formatted into the message.
    /// </summary>
    public ExpressionNode2 ParseExpression(ITreeNode node)
    {
        switch (node.GetName())
        {
            case 68: 
                break;

            default: 
                if (node.GetName() != 40)
                {
                    throw new DecodeException2(string.Format(StringDecoder.DecodeString(312638985), node.GetName()));
                }
                return ParseSequence(node);
        }
        return ParseSequence(node);
    }

    /// <summary>
    /// Folds the children from left to right: the first recognised child becomes the filter and
    /// each later one is joined to it, so children [45 "a", 40 call] give
    /// ValueFilter("a").Combine(callFilter). Returns null when no child has a recognised name.
    /// </summary>
    public FilterBase2 ParseSequence(ITreeNode node)
    {
        int i;
        FilterBase2 filter = null;
        for (i = 0; i < node.GetDepth(); i++)
        {
            ITreeNode child = node.GetChild(i);
            switch (child.GetName())
            {
                case 45: 
                    if (filter == null)
                    {
                        filter = new ValueFilter(child.GetLabel());
                    }
                    else
                    {
                        filter = filter.Combine(new ValueFilter(child.GetLabel()));
                    }

                    break;

                case 6: 
                    // A child named 6 is a marker: the index is advanced so that the next sibling
                    // is parsed as the call, and the loop's own increment then steps past that
                    // sibling.
                    child = node.GetChild(++i);
                    if (filter == null)
                    {
                        filter = ParseFunctionCall(child);
                        if (filter == null)
                        {
                            // In this case a null codec raises DecodeException2, with the call
                            // child's path in the message.
                            throw new DecodeException2(string.Format(StringDecoder.DecodeString(312639010), child.GetPath()));
                        }
                    }
                    else
                    {
                        FilterBase2 next = ParseFunctionCall(child);
                        if (next == null)
                        {
                            throw new DecodeException2(string.Format(StringDecoder.DecodeString(312639010), child.GetPath()));
                        }
                        filter = filter.Combine(next);
                    }

                    break;

                case 40: 
                    if (filter == null)
                    {
                        filter = ParseFunctionCall(child);
                    }
                    else
                    {
                        filter = filter.Combine(ParseFunctionCall(child));
                    }

                    break;

                // Children with any other name add nothing to the filter.
                default: 
                    child.GetName();
                    break;
            }
        }

        return filter;
    }

    /// <summary>
    /// The first child's label names the codec, and the child count picks the overload: 1 child
    /// means no argument, 2 means one operand, and 4 means three operands. Any other count raises
    /// DecodeException2.
    /// </summary>
    internal FilterBase2 ParseFunctionCall(ITreeNode node)
    {
        if (node.GetDepth() == 1)
        {
            return NamedCodecBase.Create(node.GetChild(0).GetLabel());
        }

        if (node.GetDepth() == 2)
        {
            ITreeNode argumentNode = node.GetChild(1);
            ValueBase argument = ParseOperand(argumentNode);
            return NamedCodecBase.Create(node.GetChild(0).GetLabel(), argument);
        }

        if (node.GetDepth() == 4)
        {
            // The operands are added in child order 1, 2, 3, so their positions in the list match
            // their positions in the call.
            OptionList arguments = new OptionList();
            ITreeNode argumentNode = node.GetChild(1);
            ValueBase argument = ParseOperand(argumentNode);
            arguments.Add(argument);
            argumentNode = node.GetChild(2);
            argument = ParseOperand(argumentNode);
            arguments.Add(argument);
            argumentNode = node.GetChild(3);
            argument = ParseOperand(argumentNode);
            arguments.Add(argument);
            return NamedCodecBase.Create(node.GetChild(0).GetLabel(), arguments);
        }

        throw new DecodeException2(string.Format(StringDecoder.DecodeString(312607196), node.GetChild(2).GetLabel()));
    }

    /// <summary>
    /// Works in two steps. First, the node's name selects how ExpressionNode builds a Context2: a
    /// number literal for 31 or 79, an identifier for 45, an operator with code 4 for 103, or text
    /// for 105. Then the context's Kind selects the value type. A node with another name, or a
    /// context with an unlisted kind, yields null.
    /// </summary>
    internal ValueBase ParseOperand(ITreeNode node)
    {
        Context2 context = null;
        switch (node.GetName())
        {
            case 31: 
            case 79: 
                context = ExpressionNode.ParseNumberLiteral(null, node);
                break;

            case 45: 
                context = ExpressionNode.CreateIdentifier(null, node.GetLabel());
                break;

            case 103: 
                context = ExpressionNode.CreateOperator(null, 4, node.GetLabel());
                break;

            case 105: 
                context = ExpressionNode.CreateText(null, node.GetLabel());
                break;
        }

        ValueBase value = null;
        if (context != null)
        {
            // Kinds 35 and 36 become text tokens through different factories. Kinds 13–23 and
            // 28–30 become LengthValue with a unit code; for example, kind 23 with text "5" gives
            // LengthValue(5, 2). Kinds 44–46 become SizedOperand with codes 28–30, and kind 4
            // wraps the context itself.
            switch (context.Kind())
            {
                case 35: 
                    value = TextToken.CreateAlternate(context.GetText());
                    break;

                case 36: 
                    value = TextToken.Create(context.GetText());
                    break;

                case 23: 
                    value = new LengthValue(context.ToDecimal(), 2);
                    break;

                case 15: 
                    value = new LengthValue(context.ToDecimal(), 3);
                    break;

                case 16: 
                    value = new LengthValue(context.ToDecimal(), 4);
                    break;

                case 17: 
                    value = new LengthValue(context.ToDecimal(), 5);
                    break;

                case 19: 
                    value = new LengthValue(context.ToDecimal(), 6);
                    break;

                case 20: 
                    value = new LengthValue(context.ToDecimal(), 7);
                    break;

                case 18: 
                    value = new LengthValue(context.ToDecimal(), 8);
                    break;

                case 21: 
                    value = new LengthValue(context.ToDecimal(), 9);
                    break;

                case 22: 
                    value = new LengthValue(context.ToDecimal(), 10);
                    break;

                case 14: 
                    value = new LengthValue(context.ToDecimal(), 1);
                    break;

                // Kind 13 is the only length case that converts through ToInteger rather than
                // ToDecimal; it shares unit code 1 with kind 14.
                case 13: 
                    value = new LengthValue(context.ToInteger(), 1);
                    break;

                case 28: 
                    value = new LengthValue(context.ToDecimal(), 11);
                    break;

                case 29: 
                    value = new LengthValue(context.ToDecimal(), 13);
                    break;

                case 30: 
                    value = new LengthValue(context.ToDecimal(), 12);
                    break;

                case 44: 
                    value = new SizedOperand(context.ToDecimal(), 28);
                    break;

                case 45: 
                    value = new SizedOperand(context.ToDecimal(), 29);
                    break;

                case 46: 
                    value = new SizedOperand(context.ToDecimal(), 30);
                    break;

                case 4: 
                    value = new NamedValue2(context);
                    break;
            }
        }

        return value;
    }
}


internal sealed class CmxImageDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public SelneNo.FileFormat SupportedFormat { get => SelneNo.FileFormat.Cmx; }

    /// <summary>
    /// Detection looks only at the stream; the load options are not consulted.
    /// </summary>
    public bool CanLoad(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions loadOptions)
    {
        return RasterImageReader.IsCmxStream(streamContainer.Stream);
    }

    /// <summary>
    /// Each call returns a new loader instance.
    /// </summary>
    public SelneNo.IImageLoader CreateInstance()
    {
        return new CmxImageLoader();
    }
}


/// <summary>
/// The block is created once in the constructor, so every ReadPayload call fills and returns the
/// same RawDataBlock3 and replaces its Payload.
/// </summary>
internal sealed class PayloadReader
{
    private readonly BitStreamReader3 bitReader;

    private readonly RawDataBlock3 block;

    public PayloadReader(RenderState state, BitStreamReader3 reader)
    {
        bitReader = reader;
        block = new RawDataBlock3(state);
    }

    public RawDataBlock3 ReadPayload()
    {
        int i;
        // The division binds before the subtraction: with flags 20 and a name of length 15, (15 +
        // 1) / 8 = 2, so size = 18. The checked cast throws OverflowException when the result
        // falls outside the int range.
        int size = checked((int)(unchecked((long)block.GetFlags()) - (block.GetLayoutInfo().GetName().Length + 1) / 8));
        byte[] payload = new byte[size];
        for (i = 0; i < size; i = checked(i + 1))
        {
            // Each byte is taken from 8 bits; the checked cast throws OverflowException if
            // ReadBits returns a value above 255.
            payload[i] = checked((byte)bitReader.ReadBits(8));
        }

        block.Payload = payload;
        return block;
    }
}


/// <summary>
/// Reads the tile offsets, image width, tile size and photometric interpretation from the
/// TiffRasterLoader once, at construction.
/// </summary>
internal sealed class TiffTileLoader2 : IRegionInvalidator, ITileSink, IPixelSource
{
    private readonly SelneNo.RawDataSettings rawDataSettings;

    private readonly SelneNo.RawDataSettings overrideSettings;

    private readonly SelneNo.IPartialRawDataLoader partialLoader;

    private readonly SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader;

    private readonly byte[] jpegTables;

    private readonly ulong[] offsets;

    private readonly SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics photometric;

    private readonly int width;

    private readonly int tileWidth;

    private readonly int tileHeight;

    private readonly TiffRasterLoader rasterLoader;

    private readonly BufferPool2 memoryManager;

    public TiffTileLoader2(TiffRasterLoader loader, SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, byte[] tables, SelneNo.RawDataSettings settings, SelneNo.RawDataSettings preferredSettings, SelneNo.IPartialRawDataLoader rawDataLoader, BufferPool2 pool)
    {
        rasterLoader = loader;
        streamReader = reader;
        jpegTables = tables;
        rawDataSettings = settings;
        overrideSettings = preferredSettings;
        partialLoader = rawDataLoader;
        memoryManager = pool;
        offsets = loader.Offsets;
        width = loader.Width;
        tileWidth = loader.TileWidth;
        tileHeight = loader.TileHeight;
        photometric = loader.Options.Photometric;
    }

    /// <summary>
    /// The setter discards its value, so the pool stays the one passed to the constructor.
    /// </summary>
    public BufferPool2 MemoryMgr { get => memoryManager; set {} }

    public void ProcessRegion(SelneNo.Rectangle region)
    {
        // Override settings win when they are non-null. DecodeTile makes the same choice, so
        // tiling and decoding use matching settings.
        PartialRawDataTiler tiler = new PartialRawDataTiler(width, tileWidth, tileHeight, partialLoader, overrideSettings != null ? overrideSettings : rawDataSettings, rasterLoader.GetLoadOptions());
        tiler.ProcessTiles(region, this);
    }

    /// <summary>
    /// The tile origin in pixels is column × tileWidth and row × tileHeight; for example, column 2
    /// and row 1 with 256×256 tiles give (512, 256). Decoded pixels reach the caller through the
    /// partial loader rather than through the return value.
    /// </summary>
    public byte[] DecodeTile(int tileIndex, int column, int row, SelneNo.Rectangle region)
    {
        int left = column * tileWidth;
        int top = row * tileHeight;
        SelneNo.ImageLoadOptions.JpegLoadOptions loadOptions;
        loadOptions = new SelneNo.ImageLoadOptions.JpegLoadOptions();
        loadOptions.SetColorMode(BitMasks.ToJpegColorMode(photometric));
        if (jpegTables != null)
        {
            // Two separate readers over the same table bytes let each table parse start at the
            // beginning of the stream.
            using (var firstReader = new BigEndianStreamWriter(new System.IO.MemoryStream(jpegTables), true))
            using (var secondReader = new BigEndianStreamWriter(new System.IO.MemoryStream(jpegTables), true))
            {
                HuffmanTable[] huffmanTables = JpegTileDecoder.ReadHuffmanTables(firstReader);
                JpegQuantTable[] quantTables = JpegTileDecoder.ReadQuantizationTables(secondReader);
                loadOptions.SetQuantizationTables(huffmanTables);
                loadOptions.SetHuffmanTables(quantTables);
            }
        }

        long offset = (long)offsets[tileIndex];
        using (SelneNo.StreamContainer container = streamReader.ToStreamContainer(offset))
        {
            object license;
            SelneNo.ProgressEventHandler progressHandler;
            license = null;
            progressHandler = null;
            // The license and progress handler come from the outer load options, and stay null
            // when there are none.
            if (rasterLoader.GetLoadOptions() != null)
            {
                license = rasterLoader.GetLoadOptions().VentureLicense;
                progressHandler = rasterLoader.GetLoadOptions().ProgressEventHandler;
            }

            loadOptions.VentureLicense = license;
            loadOptions.ProgressEventHandler = progressHandler;
            // The last argument is true only for MinIsWhite photometrics.
            JpegDecodeContext decodeContext = JpegImageLoader.ReadJpegStructure(container, loadOptions, MemoryMgr, photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite);
            try
            {
                // The decoder's Container is set to the raster loader before raw data is loaded.
                decodeContext.GetLoader().Container = rasterLoader;
                OffsetPartialLoader tileLoader = new OffsetPartialLoader(new SelneNo.Point(left, top), partialLoader);
                decodeContext.GetLoader().LoadRawData(region, overrideSettings != null ? overrideSettings : rawDataSettings, tileLoader);
            }
            finally
            {
                // Thumbnails are disposed in the finally block, so they are released even when
                // LoadRawData throws; the null checks cover JPEG streams without EXIF or JFIF
                // data.
                if (decodeContext.GetExifData() != null && decodeContext.GetExifData().Thumbnail != null)
                {
                    decodeContext.GetExifData().Thumbnail.Dispose();
                }

                if (decodeContext.GetJfifData() != null && decodeContext.GetJfifData().Thumbnail != null)
                {
                    decodeContext.GetJfifData().Thumbnail.Dispose();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Moves tile-local coordinates into image coordinates by adding the tile origin to the
    /// rectangle's position and to both points; the width, height and pixel data pass through
    /// unchanged. For example, origin (512, 256) and a rectangle at (0, 10) give (512, 266).
    /// </summary>
    private sealed class OffsetPartialLoader : SelneNo.IPartialRawDataLoader
    {
        private readonly SelneNo.Point offset;

        private readonly SelneNo.IPartialRawDataLoader innerLoader;

        public OffsetPartialLoader(SelneNo.Point tileOffset, SelneNo.IPartialRawDataLoader loader)
        {
            offset = tileOffset;
            innerLoader = loader;
        }

        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
        {
            // Forwards to the five-argument overload with no load options.
            Process(rectangle, data, start, end, null);
        }

        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions)
        {
            SelneNo.Rectangle target = new SelneNo.Rectangle(rectangle.X + offset.X, rectangle.Y + offset.Y, rectangle.Width, rectangle.Height);
            innerLoader.Process(target, data, new SelneNo.Point(start.X + offset.X, start.Y + offset.Y), new SelneNo.Point(end.X + offset.X, end.Y + offset.Y), loadOptions);
        }
    }
}
