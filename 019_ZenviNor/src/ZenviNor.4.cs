/*
 * Holds several small internal types that read or describe file data. TiffFrameReader hands tile
 * rendering to a TileRenderer and, for each strip, decodes the JPEG data and sends the pixels on
 * through TileOffsetRenderer, which moves tile coordinates into image coordinates.
 * XmpMetadataReader parses an XML packet into separate parts and puts them together into one
 * ReportDocument. Two PLT command classes read numeric arguments into plot properties. The rest
 * are a node factory, an alignment keyword with a shared lookup table, sequence assertion helpers,
 * a GLB image-index extension, a converting read-only dictionary view and a brush wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

/// <summary>
/// Captures the decoder's layout values once, at construction. SetBounds then passes this object to
/// a TileRenderer as the image reader, and ReadPixels decodes one strip and forwards its pixels to
/// the shared destination.
/// </summary>
internal sealed class TiffFrameReader : IBoundsAware, IImageReader, IDataHolder
{
    private readonly RenderOptions6? baseRenderOptions;

    private readonly RenderOptions6? renderOptionsOverride;

    private readonly IRenderOptions2 destination;

    private readonly TiffStreamReader streamReader;

    private readonly byte[]? jpegTables;

    /// <summary>
    /// Indexed by stripIndex in ReadPixels, so an index outside the decoder's offset table throws
    /// there.
    /// </summary>
    private readonly uint[] stripOffsets;

    private readonly TiffPhotometrics photometrics;

    private readonly int imageWidth;

    private readonly int tileWidth;

    private readonly int tileHeight;

    private readonly TiffImageDecoder decoder;

    private readonly CacheNode? cacheNode;

    public TiffFrameReader(TiffImageDecoder decoder, TiffStreamReader streamReader, byte[]? jpegTables, RenderOptions6? baseRenderOptions, RenderOptions6? renderOptionsOverride, IRenderOptions2 destination, CacheNode? cacheNode)
    {
        this.decoder = decoder;
        this.streamReader = streamReader;
        this.jpegTables = jpegTables;
        this.baseRenderOptions = baseRenderOptions;
        this.renderOptionsOverride = renderOptionsOverride;
        this.destination = destination;
        this.cacheNode = cacheNode;
        // Width, tile sizes and photometrics are copied into fields here, so the decoder is not
        // queried for them again on each tile.
        stripOffsets = decoder.GetStripOffsets();
        imageWidth = decoder.GetImageWidth();
        tileWidth = decoder.GetTileWidth();
        tileHeight = decoder.GetTileHeight();
        photometrics = decoder.GetDirectory().cfgb();
    }

    [SpecialName]
    public CacheNode? GetData()
    {
        return cacheNode;
    }

    [SpecialName]
    public void SetData(CacheNode? data)
    {
    }

    /// <summary>
    /// The override options win over the base options. ReadPixels makes the same choice with ??, so
    /// tiling and decoding use the same settings.
    /// </summary>
    public void SetBounds(Rectangle bounds)
    {
        int width = imageWidth;
        int tileW = tileWidth;
        int tileH = tileHeight;
        IRenderOptions2? target = destination;
        RenderOptions6? options;
        if (renderOptionsOverride != null)
        {
            options = renderOptionsOverride;
        }
        else
        {
            options = baseRenderOptions;
        }

        // Passing this lets the renderer reach this reader's IImageReader members for each tile it
        // needs.
        TileRenderer renderer = new TileRenderer(width, tileW, tileH, target, options, decoder.GetDecoderInfo());
        renderer.RenderTiles(bounds, this);
    }

    public byte[]? ReadPixels(int stripIndex, int column, int row, Rectangle bounds)
    {
        // The tile's top-left pixel is its column and row times the tile size. For example, column
        // 2 and row 1 with 256 by 256 tiles give (512, 256).
        int offsetX = column * tileWidth;
        int offsetY = row * tileHeight;
        JpegExportOptions options = new JpegExportOptions();
        options.SetColorMode(TiffJpegMapper.ToJpegColorMode(photometrics));
        // Each table reader gets its own stream over the same bytes. Both reads therefore start at
        // the beginning, and neither depends on where the other stopped.
        if (jpegTables != null)
        {
            using ByteSink huffmanSink = new ByteSink(new MemoryStream(jpegTables), true);
            using ByteSink quantizationSink = new ByteSink(new MemoryStream(jpegTables), true);
            HuffmanTable2[] huffmanTables = JpegDecoder.ReadHuffmanTables(huffmanSink);
            QuantTable[] quantizationTables = JpegDecoder.ReadQuantizationTables(quantizationSink);
            options.SetSegments(huffmanTables);
            options.SetFrames(quantizationTables);
        }

        // The uint strip offset is widened to long before a stream container is opened at that
        // position.
        long offset = stripOffsets[stripIndex];
        using StreamContainer streamContainer = streamReader.ToStreamContainer(offset);
        object? value = null;
        ElementHandler2? state = null;
        // When the decoder has no decoder info, the tag and state stay null and are set on the
        // options as null.
        if (decoder.GetDecoderInfo() != null)
        {
            value = decoder.GetDecoderInfo().GetTag();
            state = decoder.GetDecoderInfo().GetState();
        }

        options.SetTag(value);
        options.SetLayer(state);
        // A MinIsWhite photometric is passed as a flag so the loader can treat that colour sense.
        // The cache node from the constructor is passed along too.
        CadLoadState loadState = JpegLoader3.LoadFrames(streamContainer, options, photometrics == TiffPhotometrics.MinIsWhite, GetData());
        // The finally block disposes the context and option members of the load state even when
        // the block-table calls throw, and checks each one for null first.
        try
        {
            loadState.GetBlockTable().btph(decoder);
            TileOffsetRenderer regionDataDestination = new TileOffsetRenderer(new Point(offsetX, offsetY), destination);
            loadState.GetBlockTable().__n65e748f6ab4c4ca69ea6f46b(bounds, renderOptionsOverride ?? baseRenderOptions, regionDataDestination);
        }
        finally
        {
            if (loadState.GetContext() != null && loadState.GetContext().aspb() != null)
            {
                loadState.GetContext().aspb().Dispose();
            }

            if (loadState.GetOptions() != null && loadState.GetOptions().axco() != null)
            {
                loadState.GetOptions().axco().Dispose();
            }
        }

        // This method always returns null. Its pixels reach the destination only through the
        // TileOffsetRenderer.
        return null;
    }

    /// <summary>
    /// Wraps the final destination and adds a fixed tile offset to every region it receives. The
    /// four-argument overload forwards with no appearance.
    /// </summary>
    private sealed class TileOffsetRenderer : IRenderOptions2
    {
        private readonly Point offset;

        private readonly IRenderOptions2? target;

        public TileOffsetRenderer(Point offset, IRenderOptions2? target)
        {
            this.offset = offset;
            this.target = target;
        }

        public void Render(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            Render(rectangle, data, start, end, null);
        }

        /// <summary>
        /// The rectangle and points of each call are moved by the offset, from the tile's
        /// coordinates into the whole image's.
        /// </summary>
        public void Render(Rectangle rectangle, byte[] data, Point start, Point end, EntityAppearance? appearance)
        {
            // Only the position moves, not the size. With offset (512, 256), the rectangle (0, 0,
            // 256, 256) becomes (512, 256, 256, 256). When the target is null, the output is
            // dropped.
            Rectangle moved = new Rectangle(rectangle.X + offset.X, rectangle.Y + offset.Y, rectangle.Width, rectangle.Height);
            target?.Render(moved, data, new Point(start.X + offset.X, start.Y + offset.Y), new Point(end.X + offset.X, end.Y + offset.Y), appearance);
        }
    }
}

/// <summary>
/// Both constructors run Initialize after the base constructor. The five parser fields start as
/// null! and must be set before CreateModel uses them.
/// </summary>
internal sealed class XmpMetadataReader : XmpPacket
{
    private IXmlLoader xmlLoader = null!;

    private IXmlParser xmlParser = null!;

    private IXmlConverter xmlConverter = null!;

    private IXmlDocumentLoader documentLoader = null!;

    private IXmlDocumentReader documentReader = null!;

    public XmpMetadataReader(byte[] buffer)
        : base(buffer)
    {
        Initialize();
    }

    public XmpMetadataReader(string filePath, bool readFileInMemory)
        : base(filePath, readFileInMemory)
    {
        Initialize();
    }

    private void Initialize()
    {
        xmlLoader = new XmpMetadataReader3();
        xmlParser = new XmpParser();
        xmlConverter = new XmpPacketReader();
        documentLoader = new XmpMetadataReader2();
        documentReader = new XmpParser2(documentLoader);
    }

    /// <summary>
    /// Uses the base class's text and isEnabled members. Of the parts read here, only the body is
    /// required.
    /// </summary>
    protected override ReportDocument CreateModel()
    {
        NameKey header = null!;
        // With PreserveWhitespace, whitespace nodes stay in the loaded document. With a null
        // XmlResolver, external references in the XML are not resolved.
        XmlDocument xmlDocument = new XmlDocument
        {
            PreserveWhitespace = true, 
            XmlResolver = null
        };
        // Malformed XML throws from LoadXml before any part is parsed.
        xmlDocument.LoadXml(text);
        // If header parsing fails, the exception is swallowed and the header stays null, so the
        // document is still built without it. The footer below is handled the same way.
        try
        {
            header = xmlParser.Parse(xmlDocument, isEnabled);
        }
        catch (Exception)
        {
        }

        BooleanFlag2 footer = null!;
        try
        {
            footer = xmlConverter.Convert(xmlDocument);
        }
        catch (Exception)
        {
        }

        StringTag bodyFormat = null!;
        // The body format stays null when the loader reports that it cannot load this document.
        if (xmlLoader.CanLoad(xmlDocument))
        {
            bodyFormat = xmlLoader.Load(xmlDocument);
        }

        ConfigSettings body = documentLoader.LoadDocument(xmlDocument);
        // A null body stops model creation with an XmpException whose message includes the packet
        // text.
        if (body == null)
        {
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923407634), text));
        }

        ItemList3 items = documentReader.Read(xmlDocument);
        ReportDocument document = new ReportDocument();
        document.SetHeader(header);
        document.SetBodyFormat(bodyFormat);
        document.SetFooter(footer);
        document.SetBody(body);
        ReportDocument result = document;
        // Items are added after the four parts are set, in the order the reader's list yields
        // them.
        foreach (PropertyBag2 item in items)
        {
            result.Add(item);
        }

        return result;
    }
}

internal sealed class UnitStepProvider : FivePointPadding
{
    [SpecialName]
    protected override int GetMinHeight()
    {
        return 1;
    }
}

/// <summary>
/// Reads at most one numeric argument into the brush settings. The objects list decides whether a
/// value is set, a default is used or a message is reported.
/// </summary>
internal sealed class PltSingleValueCommand : KindBase
{
    [SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Sl;
    }

    internal override void ParseObject(ref PltPlotProperties? properties, out PltPlotObject? plotObject)
    {
        // Null properties throw before any out value is assigned. Every other path sets plotObject
        // to null.
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461696));
        }

        plotObject = null;
        // When edrt reports true, the command leaves the properties unchanged.
        if (properties.GetScaleSettings().edrt())
        {
            return;
        }

        // With no arguments, the value 0.0 is applied instead.
        if (GetObjectCount() == 0)
        {
            properties.GetBrushSettings().dgoa(0.0);
            return;
        }

        double value = double.NaN;
        int count = 0;
        // Only the first object is examined, but the loop still counts every object, so the count
        // below is the total. For example, [5] applies 5, while [5, 7] gives a count of 2 and
        // reports a message instead of applying anything.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count != 1)
            {
                continue;
            }

            // A first argument that is not numeric reports its position, which is always 1, and
            // returns without applying a value.
            if (item is not NumericValue numericValue)
            {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                return;
            }

            value = numericValue.GetValue();
        }

        if (count == 1)
        {
            properties.GetBrushSettings().dgoa(value);
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
        }
    }
}

/// <summary>
/// Its command code is the byte value of ':', which is 58. TryMatch returns a new instance only for
/// that code.
/// </summary>
internal sealed class PltColonToken : CommandParserBase
{
    [SpecialName]
    internal override int GetCommandCode()
    {
        return Convert.ToByte(':');
    }

    internal override bool TryParse(IEnumerator<ByteFlagValue>? values, NumberDecoder? numberDecoder, ref int index, ref int state, PltPlotProperties? properties)
    {
        // A null or already exhausted sequence counts as success with nothing read. A null
        // element, an enabled element or a missing decoder returns false.
        if (values == null)
        {
            return true;
        }

        if (!values.MoveNext())
        {
            return true;
        }

        if (values.Current == null)
        {
            return false;
        }

        if (values.Current.IsEnabled())
        {
            return false;
        }

        if (numberDecoder == null)
        {
            return false;
        }

        // The decoder's own result is returned whether or not a value was found. A NaN value
        // leaves the line properties unchanged.
        bool result = numberDecoder.TryDecodeValue(values, state, out var decodedValue);
        if (double.IsNaN(decodedValue))
        {
            return result;
        }

        // The cast truncates toward zero, so a decoded 3.9 is passed as 3.
        properties.GetLineProperties().auac((int)decodedValue);
        return result;
    }

    protected override bool TryMatch(int code, out CommandParserBase? parser)
    {
        parser = null;
        if (GetCommandCode() != code)
        {
            return false;
        }

        parser = new PltColonToken();
        return true;
    }
}

internal sealed class NoOpHandler : DocumentTableBase
{
    public void HandleEntry(ModedLabel baseWord)
    {
    }
}

/// <summary>
/// Every method builds a new node around its arguments and keeps no state. Create likewise returns
/// a new factory on each call.
/// </summary>
internal sealed class JmiFactory
{
    public static JmiFactory Create()
    {
        return new JmiFactory();
    }

    public CommandNodeBase CreateStringPair(string first, string second)
    {
        return new QualifiedNameTest(first, second);
    }

    public CommandNodeBase CreateFromString(string value)
    {
        return new PrefixedNameFilter(value);
    }

    public CommandNodeBase CreateDefault()
    {
        return new AcceptAllFilter3();
    }

    public CombinedSource CreateWrapped(CommandNodeBase node, IStringMatcher matcher)
    {
        return new CombinedSource(node, matcher);
    }

    public CommandNodeBase CreateSequence(IResourceDescriptor first, IResourceDescriptor second)
    {
        return new abzq(first, second);
    }

    public CommandNodeBase CreateAlternative(IResourceDescriptor first, IResourceDescriptor second)
    {
        return new CompositeTypeInfo(first, second);
    }

    public CommandNodeBase CreateRepeat(IResourceDescriptor first, IResourceDescriptor second)
    {
        return new ChildMatcher(first, second);
    }

    public CommandNodeBase CreateTextRange(string first, string second)
    {
        return new FormatDescriptor2(first, second);
    }

    public CommandNodeBase CreatePairing(CommandNodeBase first, CommandNodeBase second)
    {
        return new CombinedNameProvider(first, second);
    }

    public CommandNodeBase CreateMerge(CommandNodeBase first, CommandNodeBase second)
    {
        return new CompositeSymbolPair(first, second);
    }
}

/// <summary>
/// The lookup is built once, in the static constructor, with one entry. CreateLookup returns that
/// same shared instance to every caller, so a change made through it is seen by all of them.
/// </summary>
internal sealed class AlignmentSetting : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static AlignmentSetting()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923353346);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Right;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary>
    /// The default is the same value that the static constructor registers in the lookup.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}

/// <summary>
/// Because of DebuggerStepThrough, the debugger steps over these helpers. Each helper passes the
/// sequence itself to allc, then passes each element in order to the ArgumentGuard member that
/// matches its check.
/// </summary>
[DebuggerStepThrough]
internal static class AssertionHelpers
{
    public static void AssertEach<T>(IEnumerable<T> items, string parameterName, string message)
    {
        ArgumentGuard.allc(items, ResourceStrings2.GetString(-923350870));
        using IEnumerator<T> enumerator = items.GetEnumerator();
        while (enumerator.MoveNext())
        {
            T current = enumerator.Current;
            ArgumentGuard.allc(current, parameterName, message);
        }
    }

    /// <summary>
    /// The index given to messageFactory is the element's zero-based position, so the third value
    /// receives 2. A null factory, or a null message from it, gives an empty string.
    /// </summary>
    public static void AssertEachBool(IEnumerable<bool> values, string parameterName, Func<int, string?>? messageFactory)
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        int index = 0;
        foreach (bool item in values)
        {
            ArgumentGuard.alll(item, parameterName, messageFactory?.Invoke(index) ?? string.Empty);
            index++;
        }
    }

    public static void AssertEachAtLeast<TValue>(IEnumerable<TValue> values, TValue limit, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.alle(current, limit, parameterName);
        }
    }

    public static void AssertEachAtMost<TValue>(IEnumerable<TValue> values, TValue limit, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.alli(current, limit, parameterName);
        }
    }

    public static void AssertEachBelow<TValue>(IEnumerable<TValue> values, TValue limit, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.allg(current, limit, parameterName);
        }
    }

    public static void AssertEachAbove<TValue>(IEnumerable<TValue> values, TValue limit, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.allh(current, limit, parameterName);
        }
    }

    public static void AssertEachNotEqual<TValue>(IEnumerable<TValue> values, TValue limit, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.allj(current, limit, parameterName);
        }
    }

    public static void AssertEachInRange<TValue>(IEnumerable<TValue> values, TValue minimum, TValue maximum, string parameterName) where TValue : IComparable<TValue>
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923350870));
        using IEnumerator<TValue> enumerator = values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TValue current = enumerator.Current;
            ArgumentGuard.allk(current, minimum, maximum, parameterName);
        }
    }
}

/// <summary>
/// Stores only the image's logical index. Image() looks the index up again on each call, so it must
/// stay valid in the owner's LogicalParent.LogicalImages list.
/// </summary>
internal sealed class GlbImageReference : ZenviNor.FileFormats.GLB.ExtraProperties
{
    private int? imageIndex;

    public ZenviNor.FileFormats.GLB.ImageGlb? Image()
    {
        if (!imageIndex.HasValue)
        {
            return null;
        }

        return ((ZenviNor.FileFormats.GLB.Node)(object)_Owner).LogicalParent.LogicalImages[imageIndex.Value];
    }

    /// <summary>
    /// Passing null clears the stored index. A non-null image is first passed to allo together with
    /// the owner, and its IsKtx2 flag is passed to alll, before its index is stored.
    /// </summary>
    public void Image(ZenviNor.FileFormats.GLB.ImageGlb image)
    {
        if (image != null)
        {
            ArgumentGuard.allo((ZenviNor.FileFormats.GLB.LogicalChildOfRoot)(object)_Owner, (ZenviNor.FileFormats.GLB.LogicalChildOfRoot)image, ResourceStrings2.GetString(-923334613));
            ArgumentGuard.alll(image.Content.IsKtx2, ResourceStrings2.GetString(-923334613), string.Empty);
        }

        imageIndex = image?.LogicalIndex;
    }

    /// <summary>
    /// The base members are written first. The image index is then written with null given as its
    /// default.
    /// </summary>
    internal override void Serialize(ValueWriter5 writer)
    {
        base.Serialize(writer);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923338393), imageIndex, default(int?));
    }
}

internal readonly partial struct ConvertedReadOnlyDictionary<T0, T1, T2> : IReadOnlyDictionary<T0, T2>, IReadOnlyCollection<KeyValuePair<T0, T2>>, IEnumerable<KeyValuePair<T0, T2>>, IEnumerable
{
    /// <summary>
    /// The converter runs on every indexer or TryGetValue hit, and its results are not stored, so
    /// repeated reads convert again. Keys, Count and ContainsKey come straight from the source.
    /// </summary>
    private readonly IReadOnlyDictionary<T0, T1> source;

    private readonly Converter<T1, T2> converter;

    public ConvertedReadOnlyDictionary(IReadOnlyDictionary<T0, T1> source, Converter<T1, T2> converter)
    {
        this.source = source;
        this.converter = converter;
    }

    public T2 this[T0 key] => converter(source[key]);

    public IEnumerable<T0> Keys => source.Keys;

    public int Count => source.Count;

    public bool ContainsKey(T0 key)
    {
        return source.ContainsKey(key);
    }

    /// <summary>
    /// On a miss the converter is not called, and value is the default of T2.
    /// </summary>
    public bool TryGetValue(T0 key, out T2 value)
    {
        if (source.TryGetValue(key, out var sourceValue))
        {
            value = converter(sourceValue);
            return true;
        }

        value = default(T2);
        return false;
    }
}

/// <summary>
/// Holds the Brush3 given at construction, and GetSource returns that same reference.
/// </summary>
internal sealed class SourceWrapper : aaiq
{
    private Brush3 source;

    public SourceWrapper(Brush3 source)
    {
        this.source = source;
    }

    public Brush3 GetSource()
    {
        return source;
    }
}
