/*
 * Helpers for a rendering and file-format pipeline. A named context tree carries serializers and
 * node bindings, and serializer classes write a rendering node's properties as named attributes
 * and rebuild the node from a reader using the same keys. Format detectors check fixed big-endian
 * header values before reading the fields or length-prefixed payloads that follow. A WMF
 * text-output handler rebuilds its record as an EMF text object and hands it to the current style
 * for drawing, and a TGA exporter wraps, crops, validates and saves rasters. The rest copy
 * streams, choose backing storage, map enums to and from text, format colors and fonts, and hold
 * small CAD and settings records.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Tree node holding a name, an optional serializer, a string source, a label, ordered child
/// contexts and ordered name-to-node bindings. Lookups by name scan in insertion order and return
/// the first match, so duplicate names are accepted but only the earliest is found by
/// GetChild(string) and GetBinding.
/// </summary>
internal sealed class NodeContext : IDisposable {
    private string name;
    private NodeSerializerBase handler;
    private ItemRegistry2 source;
    private string label;
    private List<NodeContext.Binding> bindings = new List<NodeContext.Binding>();
    private List<NodeContext> children = new List<NodeContext>();

    /// <summary>
    /// Chains to the two-argument constructor first, so name and source are set before the handler.
    /// </summary>
    public NodeContext(string name, NodeSerializerBase handler, ItemRegistry2 source) : this(name, source) {
        this.handler = handler;
    }

    public NodeContext(string name, ItemRegistry2 source) {
        this.name = name;
        this.source = source;
    }

    public string Name() {
        return name;
    }

    public NodeSerializerBase Handler() {
        return handler;
    }

    public bool HasHandler() {
        return handler != null;
    }

    public ItemRegistry2 Source() {
        return source;
    }

    /// <summary>
    /// Delegates to the source registry and needs a non-null source, whereas HasEntries checks for
    /// null.
    /// </summary>
    public string ResolveString(string key) {
        return source.LookupName(key);
    }

    /// <summary>
    /// False both when no source was given and when the source reports zero entries.
    /// </summary>
    public bool HasEntries() {
        return source != null && source.Count() != 0;
    }

    public void AddChild(NodeContext child) {
        children.Add(child);
    }

    /// <summary>
    /// The null check matters after Dispose, which sets the list to null.
    /// </summary>
    public bool HasChildren() {
        return children != null && children.Count != 0;
    }

    /// <summary>
    /// Out-of-range indexes, negatives included, give null rather than throwing.
    /// </summary>
    public NodeContext GetChild(int index) {
        if (index < 0 || index >= children.Count) {
            return null;
        }
        return children[index];
    }

    public NodeContext GetChild(string childName) {
        foreach (NodeContext child in children) {
            if (child.Name() == childName) {
                return child;
            }
        }
        return null;
    }

    public IEnumerable<NodeContext> Children() {
        return children;
    }

    /// <summary>
    /// Lazy: the list is scanned only when enumerated, yielding every child with that name in
    /// insertion order.
    /// </summary>
    public IEnumerable<NodeContext> ChildrenNamed(string childName) {
        foreach (NodeContext child in children) {
            if (child.Name() == childName) {
                yield return child;
            }
        }
    }

    public string Label() {
        return label;
    }

    public void SetLabel(string value) {
        label = value;
    }

    /// <summary>
    /// Appends without checking for an existing name, so a repeated name adds a second entry that
    /// GetBinding never reaches.
    /// </summary>
    public void AddBinding(string bindingName, Aspose.Rendering.GarmenixNode node) {
        bindings.Add(new NodeContext.Binding(bindingName, node));
    }

    public Aspose.Rendering.GarmenixNode GetBinding(string bindingName) {
        foreach (NodeContext.Binding binding in bindings) {
            if (bindingName == binding.Name()) {
                return binding.Node();
            }
        }
        return null;
    }

    public bool HasBindings() {
        return bindings.Count != 0;
    }

    public IEnumerable<Aspose.Rendering.GarmenixNode> BindingNodes() {
        foreach (NodeContext.Binding binding in bindings) {
            yield return binding.Node();
        }
    }

    /// <summary>
    /// Null when no bindings exist, otherwise the node of the earliest added binding.
    /// </summary>
    public Aspose.Rendering.GarmenixNode FirstBinding() {
        if (bindings.Count != 0) {
            return bindings[0].Node();
        }
        return null;
    }

    /// <summary>
    /// Clears and drops both lists and releases handler and source, while name and label stay. A
    /// second call does nothing more, because each list is checked for null first.
    /// </summary>
    public void Dispose() {
        if (children != null) {
            children.Clear();
            children = null;
        }
        if (bindings != null) {
            bindings.Clear();
            bindings = null;
        }
        handler = null;
        source = null;
    }

    /// <summary>
    /// Immutable pair linking a binding name to a rendering node.
    /// </summary>
    public sealed class Binding {
        private string name;
        private Aspose.Rendering.GarmenixNode node;

        public Binding(string name, Aspose.Rendering.GarmenixNode node) {
            this.name = name;
            this.node = node;
        }

        public string Name() {
            return name;
        }

        public Aspose.Rendering.GarmenixNode Node() {
            return node;
        }
    }
}

/// <summary>
/// Writes bookmark nodes as two named attributes, a name string and an origin point, and rebuilds
/// them from the same two keys.
/// </summary>
internal sealed class BookmarkSerializer : NodeSerializerBase {
    protected override string GetElementName() {
        return StringTable.GetString(1522549999);
    }

    public override bool CanWrite(Aspose.Rendering.GarmenixNode node) {
        return node is Aspose.Rendering.GarmenixBookmark;
    }

    /// <summary>
    /// Relies on CanWrite having accepted the node, because the as-cast yields null for any other
    /// node type.
    /// </summary>
    protected override void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader output) {
        Aspose.Rendering.GarmenixBookmark bookmark = node as Aspose.Rendering.GarmenixBookmark;
        output.Reader().aylc(StringTable.GetString(1523055121), bookmark.GetName());
        output.Reader().ayla(StringTable.GetString(1522739171), bookmark.GetOrigin());
    }

    /// <summary>
    /// Both values are required. The &amp;&amp; short-circuits, so the origin is read only after
    /// the name succeeds, and if either is missing the method returns null instead of a partial
    /// bookmark.
    /// </summary>
    protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader reader) {
        string name;
        System.Drawing.PointF origin;
        if (reader.TryReadString(StringTable.GetString(1523055121), out name) && reader.cxel(StringTable.GetString(1522739171), out origin)) {
            return new Aspose.Rendering.GarmenixBookmark(origin, name);
        }
        return null;
    }
}

internal static class StreamUtils {
    /// <summary>
    /// Exposes a MemoryStream's underlying array without copying it. GetBuffer throws when the
    /// stream was created without a publicly visible buffer, and that case, like any
    /// non-MemoryStream, gives false with a null buffer. The array can be longer than the stream's
    /// Length, so reads of it should be bounded by Length.
    /// </summary>
    public static bool TryGetBuffer(Stream stream, out byte[] buffer) {
        buffer = null;
        MemoryStream memory = stream as MemoryStream;
        if (memory != null) {
            try {
                buffer = memory.GetBuffer();
                return true;
            } catch {
            }
        }
        return false;
    }

    /// <summary>
    /// Copies from the source's current position to its end in 32 KB chunks, writing only the byte
    /// count each Read returned. Neither stream is rewound or flushed.
    /// </summary>
    public static void CopyStream(Stream source, Stream destination) {
        byte[] buffer = new byte[32768];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0) {
            destination.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// Size outranks the flag: any size above 67108864 gets a TempFileStream even when useTemporary
    /// is false. For example, 100000000 gives a TempFileStream, 1000 with useTemporary gives a
    /// TempFileStream2, and 1000 without it gives a MemoryStream.
    /// </summary>
    public static Stream CreateStream(long size, bool useTemporary) {
        if (67108864L < size) {
            return new TempFileStream();
        }
        if (useTemporary) {
            return new TempFileStream2();
        }
        return new MemoryStream();
    }

    public static void WriteStringBuilder(StringBuilder builder, Stream stream) {
        // Grows the stream by the builder's character count before anything is written, and the
        // writer then writes at the stream's current position.
        stream.SetLength(stream.Length + builder.Length);
        // The writer is flushed but not disposed, since disposing a StreamWriter also closes the
        // underlying stream, which the caller still owns.
        StreamWriter writer = new StreamWriter(stream);
        int length = builder.Length;
        // A chunk holds at most 10922 chars. An empty builder gives a zero-length array, and the
        // loop below then does not run.
        char[] chunk = new char[Math.Min(length, 10922)];
        int offset = 0;
        // Example: 25000 chars are written as 10922, 10922 and 3156.
        while (offset < length) {
            int count = Math.Min(chunk.Length, length - offset);
            builder.CopyTo(offset, chunk, 0, count);
            writer.Write(chunk, 0, count);
            offset += count;
        }
        writer.Flush();
    }
}

/// <summary>
/// CAD text annotation that stores text, a 3D position, two floats, a color, a key and a caption,
/// and turns them into one text entity plus a matching named record.
/// </summary>
[Label]
internal sealed class ShapeAnnotation : RecordHandlerBase2 {
    private string text;
    private Point3D position;
    private float left;
    private float top;
    private ArgbColor color;
    private string key;
    private string caption;

    public string Text() {
        return text;
    }

    public void SetText(string value) {
        text = value;
    }

    public Point3D Position() {
        return position;
    }

    public void SetPosition(Point3D value) {
        position = value;
    }

    public float Left() {
        return left;
    }

    public void SetLeft(float value) {
        left = value;
    }

    public float Top() {
        return top;
    }

    public void SetTop(float value) {
        top = value;
    }

    public ArgbColor Color() {
        return color;
    }

    public void SetColor(ArgbColor value) {
        color = value;
    }

    public string Key() {
        return key;
    }

    public void SetKey(string value) {
        key = value;
    }

    public string Caption() {
        return caption;
    }

    public void SetCaption(string value) {
        caption = value;
    }

    /// <summary>
    /// Builds one text entity. Its height comes from Left() and its rotation from Top(), the start
    /// point copies all three coordinates of Position, the style name is Key(), and the index is
    /// derived from the stored color.
    /// </summary>
    public override List<INodeBase> GetLayers() {
        CadTextEntity entity = new CadTextEntity();
        entity.SetTextHeight(Left());
        entity.SetText(Text());
        entity.SetRotation(Top());
        entity.SetStartPoint(new CadPoint(Position().GetX(), Position().GetY(), Position().GetZ()));
        entity.SetStyleName(Key());
        entity.SetIndex(ToColor(Color()).desv());
        SetIndexText(entity, 0);
        return new List<INodeBase> { (INodeBase)entity };
    }

    public override int GetVersion() {
        return 1;
    }

    /// <summary>
    /// Adds a record named after Key() only when none with that name is already in the collection,
    /// so repeated calls leave a single entry. Each item is cast to CadEntityRecord3, so the
    /// collection must hold only that type. A new record gets width 1 and Caption() as its layer.
    /// </summary>
    public override void SetScale(ItemCollection4 layers) {
        foreach (object item in layers) {
            if (((CadEntityRecord3)item).Name() == Key()) {
                return;
            }
        }
        CadEntityRecord3 layer = new CadEntityRecord3();
        layer.SetName(Key());
        layer.SetWidth(1d);
        layer.SetLayer(Caption());
        layers.Add(layer);
    }
}

[Label]
internal sealed partial class WipeoutVariables : CadEntity8 {
    /// <summary>
    /// Sets the object type first, then creates both attributes through the factory, bound to this
    /// entity and under the same string key.
    /// </summary>
    public WipeoutVariables() {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.WIPEOUTVARIABLES);
        vertexCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090, this, StringTable.GetString(1522675289));
        flags = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, StringTable.GetString(1522675289));
    }

    public CadInt32EntityProperty VertexCount() {
        return vertexCount;
    }

    public void SetVertexCount(CadInt32EntityProperty value) {
        vertexCount = value;
    }

    public CadShortEntry Flags() {
        return flags;
    }

    public void SetFlags(CadShortEntry value) {
        flags = value;
    }
}

/// <summary>
/// Holds a list of containers, a list of names, a count and a capacity, with the count also sizing
/// the names list.
/// </summary>
[Label]
internal sealed class ItemCollection : IListStore {
    private int count;
    private List<ObjectListContainer> items;
    private List<string> names;
    private int capacity;

    /// <summary>
    /// Starts with two empty lists, while count and capacity start at zero.
    /// </summary>
    public ItemCollection() {
        SetItems(new List<ObjectListContainer>());
        SetNames(new List<string>());
    }

    public List<ObjectListContainer> GetItems() {
        return items;
    }

    public void SetItems(List<ObjectListContainer> value) {
        items = value;
    }

    public List<string> GetNames() {
        return names;
    }

    public void SetNames(List<string> value) {
        names = value;
    }

    public int GetCount() {
        return count;
    }

    /// <summary>
    /// Assigns count, then uses the same value as the names list's Capacity. List&lt;T&gt; throws
    /// ArgumentOutOfRangeException when the value is below the list's current Count, and by then
    /// count has already been set.
    /// </summary>
    public void SetCount(int value) {
        GetNames().Capacity = count = value;
    }

    public int GetCapacity() {
        return capacity;
    }

    public void SetCapacity(int value) {
        capacity = value;
    }
}

internal static class ColorFormatter {
    /// <summary>
    /// Opaque colors (alpha 255) use the three-channel format, and all others add alpha as a
    /// fraction rounded to two places. For alpha 128, 128/255 is about 0.502, which rounds to 0.5
    /// and is written with the invariant culture, so the decimal point does not depend on locale.
    /// </summary>
    public static string FormatColor(ArgbColor color) {
        if (color == null) {
            throw new ArgumentNullException(StringTable.GetString(1522698763));
        }
        if (color.GetAlpha() == 255) {
            return string.Format(StringTable.GetString(1522699004), color.GetRed(), color.GetGreen(), color.GetBlue());
        }
        double alpha = Math.Round(color.GetAlpha() / 255f, 2);
        return string.Format(StringTable.GetString(1522944578), color.GetRed(), color.GetGreen(), color.GetBlue(), alpha.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Each of the two style flags contributes a fixed text or an empty string. A size of exactly 0
    /// falls back to 16, while any other value, negatives included, is used as is.
    /// </summary>
    public static string FormatFont(TextFont font) {
        if (font == null) {
            throw new ArgumentNullException(StringTable.GetString(1522698966));
        }
        string firstStyle = font.akee() ? StringTable.GetString(1522698971) : string.Empty;
        string secondStyle = font.aked() ? StringTable.GetString(1522698953) : string.Empty;
        float size = font.akei() == 0f ? 16f : font.akei();
        return string.Format(StringTable.GetString(1522698941), firstStyle, secondStyle, size, font.akeh());
    }
}

/// <summary>
/// Decoder for a chunk found by a fixed signature value, whose body is a versioned header followed
/// by a unit and a number, both big-endian.
/// </summary>
[Label]
internal sealed class HeaderLoader : ChunkReaderBase {
    public override bool CanDecode(SelneNo.StreamContainer stream) {
        return ChunkReaderBase.MatchSignature(stream, 1433302086);
    }

    /// <summary>
    /// Reads in a fixed order: the header, then a 4-byte big-endian integer cast to LengthUnit,
    /// then an 8-byte big-endian double. Reordering the reads would misalign every field after the
    /// header.
    /// </summary>
    public override WmfObjectBase Decode(SelneNo.StreamContainer stream) {
        NumberProperty property = new NumberProperty(ChunkReaderBase.ReadVersionedHeader(stream, typeof(NumberProperty), 1433302086));
        property.ayjz((LengthUnit)BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0));
        property.aykb(BigEndianConverter.ReadBigEndianDouble(PsdStrings.ReadBytes(stream, 8L), 0));
        return property;
    }
}

/// <summary>
/// Recognizes data by two fixed big-endian integers in its first 8 bytes, and loads the
/// length-prefixed payload that follows them.
/// </summary>
[Label]
internal sealed class RecordDetector : ImageLoaderBase {
    public bool IsFormat(SelneNo.StreamContainer stream, int option) {
        bool result = false;
        byte[] header = new byte[8];
        // A short read of fewer than 8 bytes counts as no match instead of raising an error.
        if (stream.Read(header) == 8) {
            int first = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = first == 943868237 && 1818455154 == second;
        }
        return result;
    }

    public ImageHeaderBase Load(SelneNo.StreamContainer stream, int option) {
        // Seeks to offset 8 from the start, so it works wherever IsFormat left the stream
        // position.
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        // Rejects negative lengths and lengths beyond the remaining bytes before reading the
        // payload. Example: with 100 bytes left after the length field, a value of 200 throws
        // FormatException.
        if (length < 0 || length > stream.Length - stream.Position) {
            throw new FormatException();
        }
        return new ElementCode(PsdStrings.ReadBytes(stream, length));
    }
}

internal class ExtTextOutRecordHandler : WmfObjectHandler {
    /// <summary>
    /// Converts a WMF ExtTextOut record into an EMF text object, adjusts its buffers and encoding,
    /// and passes it to the current style for drawing. The returned areas are recorded when bounds
    /// are being updated.
    /// </summary>
    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, bool updateBounds, IBorderSettings settings) {
        SelneNo.FileFormats.Wmf.Objects.WmfExtTextOut record = obj as SelneNo.FileFormats.Wmf.Objects.WmfExtTextOut;
        // Any other record type is rejected with a message naming this handler and the actual
        // type.
        if (record == null) {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        }
        // An empty string has nothing to draw or measure, so the record is skipped entirely.
        if (record.StringLength == 0) {
            return;
        }
        SelneNo.FileFormats.Emf.Emf.Objects.EmfText text = new SelneNo.FileFormats.Emf.Emf.Objects.EmfText {
            Chars = record.StringLength,
            StringBuffer = record.Text,
            Options = (SelneNo.FileFormats.Emf.Emf.Consts.EmfExtTextOutOptions)record.FwOpts,
            Rectangle = record.Rectangle,
            Reference = record.Point
        };
        // Per-character spacing values arrive as 16-bit shorts and are widened to int one by one,
        // keeping their order.
        if (record.Dx != null && record.Dx.Length != 0) {
            int[] dx = new int[record.Dx.Length];
            int index = 0;
            foreach (short value in record.Dx) {
                dx[index++] = value;
            }
            text.DxBuffer = dx;
        }
        // With the glyph-index option set, each byte of the text encoded with code page 1250
        // becomes one glyph index, so the index count equals the encoded byte count.
        if ((text.Options & SelneNo.FileFormats.Emf.Emf.Consts.EmfExtTextOutOptions.ETO_GLYPH_INDEX) == SelneNo.FileFormats.Emf.Emf.Consts.EmfExtTextOutOptions.ETO_GLYPH_INDEX) {
            byte[] bytes = EncodingHelper.GetEncodingByCodePage(1250).GetBytes(text.StringBuffer);
            int[] glyphs = new int[bytes.Length];
            for (int i = 0; i < bytes.Length; i++) {
                glyphs[i] = bytes[i];
            }
            text.GlyphIndexBuffer = glyphs;
        }
        // A non-zero character set reinterprets the text: it is encoded to bytes with code page
        // 1250 and decoded again with that character set's encoding. This happens after the glyph
        // indexes are taken, so they come from the unconverted text.
        SelneNo.FileFormats.Wmf.Consts.WmfCharacterSet charSet = settings.GetStyle().bpbe().cigf().CharSet;
        if (charSet != 0) {
            byte[] raw = EncodingHelper.GetEncodingByCodePage(1250).GetBytes(text.StringBuffer);
            text.StringBuffer = GeometryHelper.GetEncoding(charSet).GetString(raw);
        }
        // Draws in compatible graphics mode with zero offsets, and adds the returned rectangles to
        // the settings only when updateBounds is true.
        SelneNo.Rectangle[] areas = settings.GetStyle().bpbo(text, SelneNo.FileFormats.Emf.Emf.Consts.EmfGraphicsMode.GM_COMPATIBLE, 0f, 0f, updateBounds);
        if (updateBounds) {
            for (int i = 0; i < areas.Length; i++) {
                settings.SetArea(areas[i]);
            }
        }
    }
}

[Label]
internal sealed class NullRecordHandler {
}

/// <summary>
/// Exports rasters as TGA by reusing or wrapping the source image, cropping when asked, then
/// validating and saving.
/// </summary>
internal sealed class TgaImageExporter : RasterizingExporter {
    protected override string FormatName() {
        return StringTable.GetString(1522905903);
    }

    /// <summary>
    /// Validation runs before Save, so an incomplete image throws before anything is written to the
    /// stream.
    /// </summary>
    public void SaveTga(SelneNo.FileFormats.Tga.TgaImage image, Stream stream) {
        Validate(image);
        image.Save(stream);
    }

    protected override bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options) {
        return false;
    }

    protected override bool SupportsRaster() {
        return true;
    }

    protected override void SaveDirect(SelneNo.Image image, Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle area) {
        throw new NotSupportedException();
    }

    protected override void ExportRaster(RenderHost.ExportContext context, SelneNo.RasterImage image, Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle area) {
        // The area differs from the image's full bounds only for a partial export.
        bool cropped = !area.Equals(image.Bounds);
        SelneNo.FileFormats.Tga.TgaImage tga = null;
        // An uncropped TGA source is saved as is. A cropped export always builds a new TgaImage,
        // so the crop below applies to that new instance rather than to the object passed in.
        if (!cropped) {
            tga = image as SelneNo.FileFormats.Tga.TgaImage;
        }
        if (tga == null) {
            tga = new SelneNo.FileFormats.Tga.TgaImage(image);
            tga.bvfg(image.doav);
        }
        if (cropped) {
            tga.Crop(area);
        }
        SaveTga(tga, stream);
    }

    /// <summary>
    /// A null image throws ArgumentNullException, and the other checks throw FormatException. The
    /// three middle checks run only when dnjg() is non-zero. They go in order, so each member is
    /// inspected only after the one it is reached through is known to be non-null.
    /// </summary>
    private void Validate(SelneNo.FileFormats.Tga.TgaImage image) {
        if (image == null) {
            throw new ArgumentNullException(StringTable.GetString(1522905873));
        }
        if (image.dnjk() == null) {
            throw new FormatException(StringTable.GetString(1522905882));
        }
        if (image.dnjg() != 0) {
            if (image.dnjk().GetMetadata() == null) {
                throw new FormatException(StringTable.GetString(1522906096));
            }
            if (image.dnjm() == null) {
                throw new FormatException(StringTable.GetString(1522906066));
            }
            if (image.dnjm().GetSecondaryData() == null) {
                throw new FormatException(StringTable.GetString(1522906034));
            }
        }
        if (image.dnjs() == null) {
            throw new FormatException(StringTable.GetString(1522906005));
        }
    }
}

/// <summary>
/// Maps the three font-variant-position values to and from keyword strings, using the same string
/// for each value in both directions. Any other enum value in ToString throws ArgumentException.
/// </summary>
internal sealed class FontVariantPositionSerializer : EnumConverterBase<Aspose.Css.Model.Type.FontVariantPosition> {
    public override string ToString(Aspose.Css.Model.Type.FontVariantPosition value) {
        switch (value) {
        case Aspose.Css.Model.Type.FontVariantPosition.Normal:
            return StringTable.GetString(1522927038);
        case Aspose.Css.Model.Type.FontVariantPosition.Sub:
            return StringTable.GetString(1522927469);
        case Aspose.Css.Model.Type.FontVariantPosition.Super:
            return StringTable.GetString(1522927447);
        default:
            throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Lowercases the input with the current culture before comparing, so matching ignores case.
    /// Text that matches none of the three keywords throws ArgumentException, and a null text fails
    /// in ToLower.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.FontVariantPosition value) {
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522927038)) {
            value = Aspose.Css.Model.Type.FontVariantPosition.Normal;
            return true;
        }
        if (lower == StringTable.GetString(1522927469)) {
            value = Aspose.Css.Model.Type.FontVariantPosition.Sub;
            return true;
        }
        if (lower == StringTable.GetString(1522927447)) {
            value = Aspose.Css.Model.Type.FontVariantPosition.Super;
            return true;
        }
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}

/// <summary>
/// Static registry mapping enum types to converters, in which Parse and Format pick the converter
/// by type.
/// </summary>
internal abstract class EnumSerializerRegistry {
    /// <summary>
    /// Built once when the type initializes. Eight System.Drawing enums use the generic converter,
    /// and three types have dedicated converters.
    /// </summary>
    private static readonly Dictionary<Type, EnumSerializerRegistry> serializers = new Dictionary<Type, EnumSerializerRegistry> {
        { typeof(System.Drawing.FontStyle), new EnumStringConverter<System.Drawing.FontStyle>() },
        { typeof(FillMode), new EnumStringConverter<FillMode>() },
        { typeof(WrapMode), new EnumStringConverter<WrapMode>() },
        { typeof(DashCap), new EnumStringConverter<DashCap>() },
        { typeof(DashStyle), new EnumStringConverter<DashStyle>() },
        { typeof(LineCap), new EnumStringConverter<LineCap>() },
        { typeof(LineJoin), new EnumStringConverter<LineJoin>() },
        { typeof(HatchStyle), new EnumStringConverter<HatchStyle>() },
        { typeof(Aspose.Rendering.GarmenixJumpType), new JumpTypeEnumConverter() },
        { typeof(Aspose.Drawing.DrPenAlignment), new PenAlignmentConverter() },
        { typeof(Aspose.Drawing.FontCapitals), new FontCapitalsConverter() }
    };

    protected abstract Enum ParseEnum(string text);

    protected abstract string FormatEnum(Enum value);

    public static Enum Parse(Type type, string text) {
        return GetSerializer(type).ParseEnum(text);
    }

    /// <summary>
    /// Uses the value's runtime type for the lookup, so a null value fails before any converter is
    /// reached.
    /// </summary>
    public static string Format(Enum value) {
        return GetSerializer(value.GetType()).FormatEnum(value);
    }

    /// <summary>
    /// Exact type match only: an enum type missing from the table throws KeyNotFoundException
    /// rather than falling back to a default.
    /// </summary>
    private static EnumSerializerRegistry GetSerializer(Type type) {
        EnumSerializerRegistry serializer;
        if (!serializers.TryGetValue(type, out serializer)) {
            throw new KeyNotFoundException();
        }
        return serializer;
    }
}

/// <summary>
/// Writes path nodes: the fill mode always, then the transform, brush, nested path, pen and shape
/// only when present, and finally any filter content.
/// </summary>
internal sealed class PathSerializer : NodeSerializerBase {
    protected override string GetElementName() {
        return StringTable.GetString(1522548837);
    }

    public override bool CanWrite(Aspose.Rendering.GarmenixNode node) {
        return node is Aspose.Rendering.GarmenixPath;
    }

    protected override void WriteContent(Aspose.Rendering.GarmenixNode node, LazyStreamReader output) {
        Aspose.Rendering.GarmenixPath path = node as Aspose.Rendering.GarmenixPath;
        output.Reader().aylc(StringTable.GetString(1522548846), (Enum)path.dptr());
        if (path.akwu() != null) {
            output.Reader().aylc(StringTable.GetString(1522549910), path.akwu());
        }
        if (path.ayjg() != null) {
            output.Reader().ayla(StringTable.GetString(1522912036), path.ayjg());
        }
        if (path.akww() != null) {
            output.Reader().ayla(StringTable.GetString(1522912089), (Aspose.Rendering.GarmenixNode)path.akww());
        }
        if (path.ayje() != null) {
            output.Reader().ayla(StringTable.GetString(1522912050), path.ayje());
        }
        if (path.sgi() != null) {
            output.Reader().ayla(StringTable.GetString(1522912066), path.sgi());
        }
        if (path.akwy() != null) {
            ComponentSerializer.WriteDocument(output, path.akwy());
        }
    }

    /// <summary>
    /// Starts from a new path and applies only the attributes the reader finds, using the same keys
    /// WriteContent writes. The fill mode starts as Alternate but is set on the path only when
    /// found, so a missing key leaves the path's own default.
    /// </summary>
    protected override Aspose.Rendering.GarmenixNode CreateNode(GarmenixNodeReader reader) {
        Aspose.Rendering.GarmenixPath path = new Aspose.Rendering.GarmenixPath();
        Transform2D transform;
        if (reader.TryReadMatrix(StringTable.GetString(1522549910), out transform)) {
            path.akwv(transform);
        }
        Aspose.Rendering.GarmenixPath clip;
        if (reader.TryReadPath(StringTable.GetString(1522912089), out clip)) {
            path.akwx(clip);
        }
        PageLink link;
        if (reader.TryReadShape(StringTable.GetString(1522912066), out link)) {
            path.sgj(link);
        }
        PenStyle2 pen;
        if (reader.TryReadPen(StringTable.GetString(1522912050), out pen)) {
            path.ayjf(pen);
        }
        BrushBase brush;
        if (reader.TryReadBrush(StringTable.GetString(1522912036), out brush)) {
            path.ayjh(brush);
        }
        Enum fillMode = FillMode.Alternate;
        if (reader.TryReadEnum(StringTable.GetString(1522548846), ref fillMode)) {
            path.dpts((FillMode)fillMode);
        }
        // Filter content is read last, and a null result leaves the path without filters.
        FilterGraph filters = ComponentSerializer.ReadDocument(reader);
        if (filters != null) {
            path.akwz(filters);
        }
        return path;
    }
}

/// <summary>
/// Tile holding raw bytes and a size. Width and height are 195 and 47 until set, and data stays
/// null until SetData.
/// </summary>
internal sealed class RasterData : RenderTile {
    private byte[] data;
    private int width = 195;
    private int height = 47;

    public override int Width() {
        return width;
    }

    public override void SetWidth(int value) {
        width = value;
    }

    public override int Height() {
        return height;
    }

    public override void SetHeight(int value) {
        height = value;
    }

    public override byte[] Data() {
        return data;
    }

    public override void SetData(byte[] value) {
        data = value;
    }
}

[Label]
internal sealed class EmptyRecordWriter {
}

internal sealed class EmptyRecordReader {
}

/// <summary>
/// Immutable float value tagged with the float kind.
/// </summary>
internal sealed class FloatItem : ResourceHolder {
    private readonly float value;

    public FloatItem(float value) : base(ValueKind2.Float) {
        this.value = value;
    }

    public float Value() {
        return value;
    }

    /// <summary>
    /// Formats with CssMeasure.dayp as the format provider instead of the current culture.
    /// </summary>
    public override string ToString() {
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523000910), value);
    }
}

/// <summary>
/// Skips six bits and reads the next two, so Rotation is a quarter-turn count from 0 to 3.
/// </summary>
internal sealed class RotationRecord : Box2 {
    public byte Rotation;

    public RotationRecord(BitReader4 reader, ulong size) : base(BlockKind.irot, size) {
        reader.SkipBits(6);
        Rotation = (byte)reader.ReadBits(2);
    }

    /// <summary>
    /// Converts quarter turns to degrees, so a stored 3 is shown as 270.
    /// </summary>
    public string FormatRotation() {
        return string.Format(StringTable.GetString(1523032197), type, Rotation * 90);
    }
}

/// <summary>
/// Entity whose payload combines a context name with a target list. Setting the payload pushes onto
/// that list rather than replacing its contents.
/// </summary>
internal sealed class ReferenceNode : EntityBase, IReferenceHolder, IPacket {
    private RecordCollection2 context;
    private NamedPropertyCollection target;

    /// <summary>
    /// Both members are created bound to this node, so a new instance never has them null.
    /// </summary>
    public ReferenceNode(ExecutionScope2 scope, IPacket parent) : base(scope, parent, 1) {
        context = new RecordCollection2(this);
        target = new ContextWrapper5(this);
    }

    public RecordCollection2 Context() {
        return context;
    }

    public void SetContext(RecordCollection2 value) {
        context = value;
    }

    /// <summary>
    /// The context name comes from the collection's own ToString.
    /// </summary>
    public override string GetPayload() {
        return string.Format(StringTable.GetString(1522948689), ContextName(), Target());
    }

    public override void SetPayload(string value) {
        target.Push(value);
    }

    public string ContextName() {
        return context.ToString();
    }

    public IStringList2 Target() {
        return target;
    }
}

/// <summary>
/// Preset settings with four items, a caption equal to the first item, and both the enabled and
/// locked flags set.
/// </summary>
internal sealed class DefaultSettings : SerializedSettings {
    public DefaultSettings() {
        Items = new List<string>(new string[] { StringTable.GetString(1522926965), StringTable.GetString(1523534115), StringTable.GetString(1523534111), StringTable.GetString(1522944625) });
        Caption = StringTable.GetString(1522926965);
        IsEnabled = true;
        IsLocked = true;
    }
}
