/*
 * Groups several internal types that share no state. A loader probes a stream for two fixed
 * big-endian integers in its first eight bytes, then reads a length-prefixed block and walks a
 * record descriptor into a PsdLayer2. A registry creates one element per listed type and files
 * each element's start handlers under string keys. Other types provide a header block whose
 * written size follows which optional fields are set, a three-channel float table, a character map
 * backed by one contiguous glyph array, and a holder for JPEG 2000 save settings. LoadImageData
 * seeks to absolute offsets itself, so it does not depend on where IsValidHeader left the stream.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class PsdImageLoader : ImageLoaderBase
{
    /// <summary>
    /// Chooses where ReadDescriptor reads from: true reads straight from the source stream, false
    /// reads from a memory copy of the block that LoadImageData has already read.
    /// </summary>
    private bool directStream;

    public PsdImageLoader()
    {
        SetDirectStream(true);
    }

    internal bool GetDirectStream()
    {
        return directStream;
    }

    internal void SetDirectStream(bool value)
    {
        directStream = value;
    }

    /// <summary>
    /// Reads eight bytes from the current position, which advances the stream. It returns true only
    /// when both big-endian values match the fixed pair. A short read yields false instead of
    /// throwing.
    /// </summary>
    public bool IsValidHeader(SelneNo.StreamContainer stream, int headerLength)
    {
        bool isValid = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int version = BigEndianConverter.ReadBigEndianInt32(header, 4);
            isValid = signature == 943868237 && 1818654770 == version;
        }
        return isValid;
    }

    public ImageHeaderBase LoadImageData(SelneNo.StreamContainer stream, int headerLength)
    {
        // Offsets are absolute: the block length sits at byte 8, right after the eight probed
        // bytes, and the block body starts at byte 12.
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        byte[] data = PsdStrings.ReadBytes(stream, 4L);
        PsdLayer2 layer;
        SelneNo.StreamContainer container;
        System.IO.MemoryStream memoryStream;
        int length = BigEndianConverter.ReadBigEndianInt32(data, 0);
        // dataStart is 12 here. It is used at the end to leave the stream just past the block,
        // however far descriptor parsing advanced.
        long dataStart = stream.Position;
        // Rejects a negative length or one past the end before any buffer is allocated; for
        // example, length 100 with 60 bytes left throws.
        EnsureAvailable(stream, length);
        data = PsdStrings.ReadBytes(stream, length);
        // Rewinds to the block start so the first two fields can be checked on the source stream
        // after the whole body was copied into data.
        stream.Seek(12L, SelneNo.SeekOrigin.Begin);
        // The first block field must be 0 and the second must be 16; either mismatch throws before
        // any layer is built.
        if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0) != 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522743567));
        }
        if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0) != 16)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522743751));
        }
        layer = new PsdLayer2();
        string name;
        PrefixedValue classId;
        // After the two checks the source stream sits at absolute 20 (12 + 8). This matches the
        // seek to 8 inside the copy, so both paths parse the descriptor from the same bytes.
        if (GetDirectStream())
        {
            ReadDescriptor(stream, out name, out classId, ref layer);
        }
        else
        {
            memoryStream = new System.IO.MemoryStream(data);
            try
            {
                // The container and the memory stream are disposed in nested finally blocks,
                // container first, even when parsing throws.
                container = new SelneNo.StreamContainer((System.IO.Stream)memoryStream, true);
                try
                {
                    container.Seek(8L, SelneNo.SeekOrigin.Begin);
                    ReadDescriptor(container, out name, out classId, ref layer);
                }
                finally
                {
                    ((IDisposable)container).Dispose();
                }
            }
            finally
            {
                ((IDisposable)memoryStream).Dispose();
            }
        }
        layer.SetRawData(data);
        // Positions the stream at 12 + length, whichever path ran; for example, length 40 leaves
        // it at 52.
        stream.Seek(dataStart + layer.GetRawData().Length, SelneNo.SeekOrigin.Begin);
        return layer;
    }

    /// <summary>
    /// Compares against the bytes remaining from the current position, so it must run right before
    /// the read it guards. Both the block length and raw record lengths go through it.
    /// </summary>
    private static void EnsureAvailable(SelneNo.StreamContainer stream, long length)
    {
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("The data length exceeds the stream size.");
        }
    }

    /// <summary>
    /// The descriptor is laid out as a UTF-16 name, then a length-prefixed class id, then a
    /// big-endian item count. Each item is first offered to LayerReader.buon on the underlying
    /// stream, and only a null result makes this method read a key, a four-byte type tag and a
    /// tag-specific payload itself. Recursion passes the same layer, so items from nested
    /// descriptors all land on the outermost layer.
    /// </summary>
    private static void ReadDescriptor(SelneNo.StreamContainer stream, out string name, out PrefixedValue classId, ref PsdLayer2 layer)
    {
        name = PsdStrings.ReadUtf16String(stream);
        classId = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        WmfObjectBase item;
        int matched;
        byte[] buffer = PsdStrings.ReadBytes(stream, 4L);
        int itemCount = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
        // A zero or negative count reads no items.
        for (int index = 0; index < itemCount; index++)
        {
            item = LayerReader.buon(stream.Stream);
            if (item != null)
            {
                layer.AddChild(item);
            }
            PsdLayerFactory.CreateLayer(item, layer);
            // Counts the three recognized children: bounds, opacity and a complete color. The
            // layer is visible only when the count is exactly 3; bounds plus opacity with a color
            // missing its blue gives 2, and a repeated opacity entry can push the count to 4, both
            // giving false.
            if (item is NamedGroupRecord)
            {
                NamedGroupRecord group = (NamedGroupRecord)item;
                matched = 0;
                for (int childIndex = 0; childIndex < group.GetChildren().Length; childIndex++)
                {
                    WmfObjectBase child = group.GetChildren()[childIndex];
                    if (child is DualChildRecord)
                    {
                        DualChildRecord boundsRecord = (DualChildRecord)child;
                        if (boundsRecord.GetLeftChild().GetText().Equals(StringTable.GetString(1522721957)))
                        {
                            layer.SetBounds(PsdDescriptorWriter.GetBlendModeKey(boundsRecord));
                            matched++;
                        }
                    }
                    if (child is NumberProperty)
                    {
                        NumberProperty opacityRecord = (NumberProperty)child;
                        if (opacityRecord.GetHandler().GetText().Equals(StringTable.GetString(1522722190)))
                        {
                            // Stored opacity is a fraction of the record's value; for example, 50
                            // becomes 0.5.
                            layer.SetOpacity(opacityRecord.ayka() / 100.0);
                            matched++;
                        }
                    }
                    if (child is NamedGroupRecord)
                    {
                        NamedGroupRecord colorGroup = (NamedGroupRecord)child;
                        if (colorGroup.GetHandler().GetText().Equals(StringTable.GetString(1522727203)))
                        {
                            WmfObjectBase[] components = colorGroup.GetChildren();
                            // -1 marks a component not yet seen. Weights are cast to int,
                            // truncating toward zero, so 127.9 becomes 127.
                            int red = -1;
                            int green = -1;
                            int blue = -1;
                            for (int componentIndex = 0; componentIndex < components.Length; componentIndex++)
                            {
                                WmfObjectBase component = components[componentIndex];
                                if (!(component is EmfPlusDoubleRecord))
                                {
                                    continue;
                                }
                                EmfPlusDoubleRecord componentRecord = (EmfPlusDoubleRecord)component;
                                string value = componentRecord.GetHandler().GetText();
                                // The nested tests send each named component to red, green or
                                // blue; records with any other name are skipped by continue.
                                if (!(value == StringTable.GetString(1522726936)))
                                {
                                    if (!(value == StringTable.GetString(1522726925)))
                                    {
                                        if (value == StringTable.GetString(1522727158))
                                        {
                                            blue = (int)componentRecord.GetWeight();
                                        }
                                        continue;
                                    }
                                    green = (int)componentRecord.GetWeight();
                                }
                                else
                                {
                                    red = (int)componentRecord.GetWeight();
                                }
                            }
                            // A color is set only when all three components were found; a group
                            // with red and green alone leaves the layer color untouched.
                            if (red != -1 && green != -1 && blue != -1)
                            {
                                layer.SetColor(SelneNo.Color.FromArgb(255, red, green, blue));
                                matched++;
                            }
                        }
                    }
                }
                layer.IsVisible = matched == 3;
            }
            // Items that buon produced are finished. The rest of the loop parses the item directly
            // from the stream.
            if (item != null)
            {
                continue;
            }
            PrefixedValue key = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
            buffer = PsdStrings.ReadBytes(stream, 4L);
            int type = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
            EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetString(buffer);
            // Raw records carry a four-byte length and then that many bytes, which are checked
            // against the remaining stream first.
            if (type == 1952740449)
            {
                RawDataRecord3 rawRecord = new RawDataRecord3(key);
                buffer = PsdStrings.ReadBytes(stream, 4L);
                int rawLength = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
                EnsureAvailable(stream, rawLength);
                rawRecord.SetData(PsdStrings.ReadBytes(stream, rawLength));
                item = rawRecord;
            }
            else if (type == 1331849827)
            {
                string nestedName;
                PrefixedValue nestedClassId;
                // Items of the nested descriptor are added to the same layer, and item stays null,
                // so the tag itself adds nothing at the final check.
                ReadDescriptor(stream, out nestedName, out nestedClassId, ref layer);
            }
            else if (type == 1651470188)
            {
                // This tag carries exactly one payload byte.
                ChunkItem chunk = new ChunkItem(key, type);
                chunk.SetPayload(PsdStrings.ReadBytes(stream, 1L));
                item = chunk;
            }
            else
            {
                // Any other tag keeps only its key and tag, with no payload read, so the following
                // bytes are read as the next item.
                item = new ChunkItem(key, type);
            }
            if (item != null)
            {
                layer.AddChild(item);
            }
        }
    }
}

[Configuration(FormatKind.Internal)]
internal sealed class BlockHandlerRegistry
{
    [Serialized]
    private List<ElementBase2> elements;
    private PropertyDictionary handlerMap;

    [DefaultConstructor]
    public BlockHandlerRegistry(LoadContext2 context)
    {
        // elements must exist before BuildHandlerMap, which appends every created element to it,
        // and Initialize must follow so that all 22 elements receive the context.
        elements = new List<ElementBase2>();
        HandlerMap = BuildHandlerMap();
        Initialize(context);
    }

    [Serialized]
    public PropertyDictionary HandlerMap
    {
        get
        {
            return handlerMap;
        }
        private set
        {
            handlerMap = value;
        }
    }

    private void Initialize(LoadContext2 context)
    {
        // The null check runs only after the handler map and elements were already built.
        if (context == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522688274));
        }
        CollectionExtensions2.ForEachItem<ElementBase2>(elements, element => element.SetDocument(context));
    }

    /// <summary>
    /// The first registration of a key creates its group. Later ones for the same key append, so
    /// two element types that both register key K yield one group with two triggers in registration
    /// order.
    /// </summary>
    private static void RegisterHandler(PropertyDictionary map, ElementBase2 owner, string key, IStartHandler handler)
    {
        object group;
        if (!map.TryGetValue(key, out group))
        {
            group = new CommandGroup(key);
            map.Add(key, group);
        }
        ((CommandGroup)group).AddCommand(new NamedTrigger(key, owner, handler));
    }

    private PropertyDictionary BuildHandlerMap()
    {
        PropertyDictionary map = new PropertyDictionary();
        RegisterHandlers<ArithmeticOperatorSet>(map, HandlerTables.BuildEmfRecordHandlers);
        RegisterHandlers<StackOperations3>(map, HandlerTables.BuildPathRecordHandlers);
        RegisterHandlers<StackOperations4>(map, HandlerTables.BuildImageRecordHandlers);
        RegisterHandlers<ObjectStackInterpreter>(map, HandlerTables.BuildColorRecordHandlers);
        RegisterHandlers<OperatorDispatcher>(map, HandlerTables.BuildPenRecordHandlers);
        RegisterHandlers<RecordPathPainter>(map, HandlerTables.BuildBrushRecordHandlers);
        RegisterHandlers<PathCommandHandler>(map, HandlerTables.BuildFontRecordHandlers);
        RegisterHandlers<StackOperatorSet>(map, HandlerTables.BuildRegionRecordHandlers);
        RegisterHandlers<StackOperations>(map, HandlerTables.BuildMatrixRecordHandlers);
        RegisterHandlers<ClipRecordSet>(map, HandlerTables.BuildClipRecordHandlers);
        RegisterHandlers<DefaultCommandStack>(map, HandlerTables.BuildStringRecordHandlers);
        RegisterHandlers<ScopeTracker>(map, HandlerTables.BuildImageAttributeHandlers);
        RegisterHandlers<ExecutionStackOps>(map, HandlerTables.BuildObjectTableHandlers);
        RegisterHandlers<DictionaryOperators>(map, HandlerTables.BuildPaletteRecordHandlers);
        RegisterHandlers<ContextStack>(map, HandlerTables.BuildFormatRecordHandlers);
        RegisterHandlers<DefaultOptionsBuilder>(map, HandlerTables.BuildContourRecordHandlers);
        RegisterHandlers<ResourceReferenceResolver>(map, HandlerTables.BuildTextRecordHandlers);
        RegisterHandlers<PixelRecordSet>(map, HandlerTables.BuildPixelRecordHandlers);
        RegisterHandlers<StackOperations2>(map, HandlerTables.BuildDeviceRecordHandlers);
        RegisterHandlers<StackDepthTracker>(map, HandlerTables.BuildExtentRecordHandlers);
        RegisterHandlers<StackFunctionSet>(map, HandlerTables.BuildClusterRecordHandlers);
        RegisterHandlers<PathBuilder3>(map, HandlerTables.BuildCommentRecordHandlers);
        return map;
    }

    /// <summary>
    /// Activator.CreateInstance&lt;T&gt; requires a public parameterless constructor. The selector
    /// receives the fresh instance and returns that instance's key-to-handler table, and each entry
    /// is filed under the instance as owner.
    /// </summary>
    private void RegisterHandlers<T>(PropertyDictionary map, Selector<T, Dictionary<string, IStartHandler>> selector) where T : ElementBase2
    {
        T element = Activator.CreateInstance<T>();
        elements.Add(element);
        foreach (KeyValuePair<string, IStartHandler> entry in selector(element))
        {
            RegisterHandler(map, element, entry.Key, entry.Value);
        }
    }
}

[Configuration(FormatKind.Internal)]
[Label]
internal sealed class PsdHeaderBlock : ImageHeaderBase
{
    [Serialized]
    private BlendMode extraInfo;
    private ColorModeType colorMode;
    [Serialized]
    private ChannelId2 channelOffset = ChannelId2.None;

    [DefaultConstructor]
    public PsdHeaderBlock()
    {
    }

    internal PsdHeaderBlock(ColorModeType mode, ChannelId2 offset)
    {
        ColorMode = mode;
        SetChannelOffset(offset);
    }

    public BlendMode GetExtraInfo()
    {
        return extraInfo;
    }

    public void SetExtraInfo(BlendMode value)
    {
        extraInfo = value;
    }

    public override int GetVersion()
    {
        return 1819501428;
    }

    /// <summary>
    /// Matches the bytes ReadFields writes after WriteSignature: 4 for the color mode, plus 8 when
    /// extraInfo is nonzero, plus 4 more when a channel offset is also set. For example, extraInfo
    /// set with channelOffset None gives 12.
    /// </summary>
    public override int GetFlags()
    {
        int length = 4;
        // A zero extraInfo drops the channel offset too, even when one is set.
        if (extraInfo != 0)
        {
            length += 8;
            if (channelOffset != ChannelId2.None)
            {
                length += 4;
            }
        }
        return length;
    }

    public override int GetReserved()
    {
        return 0;
    }

    [Serialized]
    public ColorModeType ColorMode
    {
        get
        {
            return colorMode;
        }
        set
        {
            colorMode = value;
        }
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    public ChannelId2 GetChannelOffset()
    {
        return channelOffset;
    }

    public void SetChannelOffset(ChannelId2 value)
    {
        channelOffset = value;
    }

    /// <summary>
    /// Writes big-endian values to the stream in order: the color mode, then, when extraInfo is
    /// nonzero, the fixed constant and extraInfo, then the channel offset if set. These conditions
    /// mirror GetFlags, so a change to one must be made in the other.
    /// </summary>
    public override void ReadFields(SelneNo.StreamContainer stream, int version)
    {
        WriteSignature(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32((int)ColorMode));
        if (extraInfo != 0)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(943868237));
            stream.Write(BigEndianConverter.GetBytesBigEndianUInt32((uint)GetExtraInfo()));
            if (channelOffset != ChannelId2.None)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32((int)channelOffset));
            }
        }
    }
}

internal sealed class PsdBlockReader2 : PackedPixelLoader
{
    /// <summary>
    /// Adds nothing of its own: all behavior comes from PackedPixelLoader, with the third base
    /// argument fixed to null.
    /// </summary>
    public PsdBlockReader2(BmpImageHeader header, SelneNo.StreamContainer stream) : base(header, stream, null)
    {
    }
}

internal sealed class ColorLookupTable
{
    public float[][][] LookupTable;
    private int height;
    private int width;

    public ColorLookupTable()
    {
    }

    /// <summary>
    /// Replaces any previous table with 3 channels of rows by columns floats. For example,
    /// Allocate(4, 2) gives 3 × 2 × 4 = 24 values, all zero.
    /// </summary>
    public void Allocate(int columns, int rows)
    {
        width = columns;
        height = rows;
        LookupTable = new float[3][][];
        for (int channel = 0; channel < 3; channel += 1)
        {
            LookupTable[channel] = new float[rows][];
            for (int row = 0; row < rows; row += 1)
            {
                LookupTable[channel][row] = new float[columns];
            }
        }
    }

    /// <summary>
    /// Sums (value − reference) × weight / divisor over the length of values, so reference and
    /// weights need at least that many entries. For example, values {2, 4}, reference {1, 1},
    /// weights {1, 2} and divisor 2 give 0.5 + 3 = 3.5.
    /// </summary>
    private static float WeightedDifference(float[] values, List<float> reference, float[] weights, float divisor)
    {
        int count = values.Length;
        float sum = 0;
        for (int i = 0; i < count; i += 1)
        {
            sum += (values[i] - reference[i]) * weights[i] / divisor;
        }
        return sum;
    }

    /// <summary>
    /// Rounds before clamping, with Math.Round's default half-to-even rule: 2.5 gives 2, 254.6
    /// gives 255, 300 gives 255 and −3 gives 0.
    /// </summary>
    private byte ClampToByte(double value)
    {
        value = Math.Round(value);
        if (value > 255)
        {
            value = 255;
        }
        if (value < 0)
        {
            value = 0;
        }
        return (byte)value;
    }
}

internal sealed class ExtendedResourceBlock : StyleValueBase
{
    private readonly CssLength length;

    private ExtendedResourceBlock(ValueCodeBase value) : base(value)
    {
        // The length is derived once, from the same value that is passed to the base.
        length = CssLength.Create(value);
    }

    internal static ExtendedResourceBlock Create(ValueCodeBase value)
    {
        return new ExtendedResourceBlock(value);
    }

    /// <summary>
    /// Returns true exactly when the derived length reports none.
    /// </summary>
    public bool IsValid()
    {
        return length.IsNone();
    }

    public CssMeasure GetInfo()
    {
        return length;
    }
}

internal sealed class CmapSubtableFormat4 : NameRecord2
{
    /// <summary>
    /// firstCode and entryCount define one contiguous code range [firstCode, firstCode +
    /// entryCount), and glyphIds holds one glyph per code in order.
    /// </summary>
    private ushort firstCode;
    private ushort entryCount;
    private ushort[] glyphIds;

    /// <summary>
    /// Defaults the platform and encoding ids to 3 and 1.
    /// </summary>
    public CmapSubtableFormat4(BinarySerializable owner) : base((ushort)3, (ushort)1, owner)
    {
    }

    public CmapSubtableFormat4(ushort platformId, ushort encodingId, BinarySerializable owner) : base(platformId, encodingId, owner)
    {
    }

    [PortingFlag(true)]
    internal override void Accept(BigEndianReader3 reader)
    {
        reader.ReadBigUInt16();
        reader.ReadBigUInt16();
        firstCode = reader.ReadBigUInt16();
        entryCount = reader.ReadBigUInt16();
        glyphIds = new ushort[entryCount];
        for (int i = 0; i < entryCount; i += 1)
        {
            glyphIds[i] = reader.ReadBigUInt16();
        }
        base.Accept(reader);
    }

    public override int GetGlyphIndex(char code)
    {
        // With firstCode 32 and entryCount 3, codes 32–34 map to glyphIds[0..2], and 31 or 35
        // return 0.
        if (code < firstCode || code >= firstCode + entryCount)
        {
            return 0;
        }
        return glyphIds[code - firstCode];
    }

    internal override CharacterMap2 CreateHandle(ColumnTable table)
    {
        char code;
        CharacterMap2 map = new CharacterMap2(((CharacterMapTable)GetParent()).HasSymbolSubtable());
        // The inclusive upper test also visits firstCode + entryCount, which GetGlyphIndex maps to
        // 0, so it is skipped. The uint counter and the char.MaxValue bound stop the loop before a
        // code would wrap past 0xFFFF.
        for (uint c = firstCode; c <= firstCode + entryCount && c <= char.MaxValue; c++)
        {
            code = (char)c;
            int glyphIndex = GetGlyphIndex(code);
            // Codes mapped to glyph 0 get no entry in the map.
            if (glyphIndex != 0)
            {
                CharacterRangeInfo range;
                IfdEntryHeader metrics = table.GetColumn(glyphIndex);
                range = new CharacterRangeInfo(code, glyphIndex, metrics.anrp, metrics.valueType);
                map.Add(range);
                // A range whose low bound is 0 also becomes the map's fallback; a later such range
                // replaces an earlier one.
                if (range.GetLowBound() == 0)
                {
                    map.SetFallback(range);
                }
            }
        }
        return map;
    }
}

internal sealed class PlaceholderBlock
{
    public PlaceholderBlock()
    {
    }
}

[Configuration(FormatKind.Internal)]
internal sealed class Jpeg2000Metadata : SelneNo.Xmp.IHasXmpData, SelneNo.IHasMetadata
{
    [Serialized]
    private bool hasResolution;
    [Serialized]
    private string[] comments;
    [Serialized]
    private SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec codec;
    [Serialized]
    private bool irreversible;
    private SelneNo.Xmp.XmpPacketWrapper xmpData;
    private int[] compressionRatios;
    [Serialized]
    private double verticalResolution = 72;
    [Serialized]
    private double horizontalResolution = 72;
    [Serialized]
    private int bitDepth = 24;

    public Jpeg2000Metadata(SelneNo.ImageOptions.Jpeg2000Options options)
    {
        // hasResolution records only whether the options carried settings; when they did not, the
        // 72 defaults are kept.
        SetHasResolution(options.ResolutionSettings != null);
        if (HasResolution())
        {
            SetVerticalResolution(options.ResolutionSettings.VerticalResolution);
            SetHorizontalResolution(options.ResolutionSettings.HorizontalResolution);
        }
        // The arrays and the XMP wrapper are stored by reference, so later changes to the options'
        // arrays show through here.
        CompressionRatios = options.CompressionRatios;
        SetComments(options.Comments);
        SetCodec(options.Codec);
        XmpData = options.XmpData;
        SetIrreversible(options.Irreversible);
    }

    [DefaultConstructor]
    public Jpeg2000Metadata()
    {
    }

    [Serialized]
    public SelneNo.Xmp.XmpPacketWrapper XmpData
    {
        get
        {
            return xmpData;
        }
        set
        {
            xmpData = value;
        }
    }

    public double GetVerticalResolution()
    {
        return verticalResolution;
    }

    public void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }

    public double GetHorizontalResolution()
    {
        return horizontalResolution;
    }

    public void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }

    public bool HasResolution()
    {
        return hasResolution;
    }

    public void SetHasResolution(bool value)
    {
        hasResolution = value;
    }

    public string[] GetComments()
    {
        return comments;
    }

    public void SetComments(string[] value)
    {
        comments = value;
    }

    public SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec GetCodec()
    {
        return codec;
    }

    public void SetCodec(SelneNo.FileFormats.Jpeg2000.Jpeg2000Codec value)
    {
        codec = value;
    }

    public int GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(int value)
    {
        bitDepth = value;
    }

    /// <summary>
    /// Builds a new object from the current fields on each call, passing horizontal before
    /// vertical.
    /// </summary>
    public SelneNo.ResolutionSetting GetResolutionSetting()
    {
        return new SelneNo.ResolutionSetting(horizontalResolution, verticalResolution);
    }

    [Serialized]
    public int[] CompressionRatios
    {
        get
        {
            return compressionRatios;
        }
        set
        {
            compressionRatios = value;
        }
    }

    public bool IsIrreversible()
    {
        return irreversible;
    }

    public void SetIrreversible(bool value)
    {
        irreversible = value;
    }

    /// <summary>
    /// A null value changes nothing, hasResolution included. A non-null value sets the flag and
    /// both resolutions together.
    /// </summary>
    public void SetResolutionSetting(SelneNo.ResolutionSetting value)
    {
        if (value != null)
        {
            hasResolution = true;
            verticalResolution = value.VerticalResolution;
            horizontalResolution = value.HorizontalResolution;
        }
    }
}

internal sealed class PlaceholderMarker4
{
    public PlaceholderMarker4()
    {
    }
}
