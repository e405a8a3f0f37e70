internal static class HandlerRegistry2
{
    private static object primaryHandler;

    private static object secondaryHandler;

    private static System.Collections.Generic.IDictionary<int, ColorTriple> entries;

    /// <summary>
    /// The entry table must exist before the handlers are set, because the comparer reads it on
    /// every check.
    /// </summary>
    static HandlerRegistry2()
    {
        entries = new System.Collections.Generic.Dictionary<int, ColorTriple>();
        SetPrimaryHandler(new CacheKeyComparer());
        SetSecondaryHandler(new StreamScrambler());
    }

    internal static object GetPrimaryHandler()
    {
        return primaryHandler;
    }

    internal static void SetPrimaryHandler(object handler)
    {
        primaryHandler = handler;
    }

    internal static object GetSecondaryHandler()
    {
        return secondaryHandler;
    }

    internal static void SetSecondaryHandler(object handler)
    {
        secondaryHandler = handler;
    }

    internal static void RegisterEntry(int id, int red, int green, int blue)
    {
        System.Collections.Generic.IDictionary<int, ColorTriple> dictionary = entries;
        int key = id;
        ColorTriple val = new ColorTriple();
        val.SetRed(red);
        val.SetGreen(green);
        val.SetBlue(blue);
        // Add throws ArgumentException if the id is already registered.
        dictionary.Add(key, val);
    }

    internal static void DisposeStream<T>(ZenviNor.StreamContainer stream, int id) where T : ZenviNor.Image
    {
        object key = new object[2] { id, typeof(T) };
        // Both handlers are driven through their overridden Equals rather than a named method. The
        // primary returns true only when the id is registered and its stored check value does not
        // match the one recomputed for T. The key must be an object[] holding an int then a Type,
        // or the comparer falls back to reference equality and returns false.
        if (GetPrimaryHandler().Equals(key) || TrackedObjects.ContainsPrimary(key))
        {
            // Calling Equals here scrambles the stream as a side effect, and the result is ignored
            // on purpose. The stream is changed in place, so its contents are lost once this
            // branch runs.
            GetSecondaryHandler().Equals(stream);
            TrackedObjects.ContainsSecondary(stream);
        }
    }

    private sealed class ColorTriple
    {
        private int red;

        private int green;

        private int blue;

        public int GetRed()
        {
            return red;
        }

        public void SetRed(int value)
        {
            red = value;
        }

        public int GetGreen()
        {
            return green;
        }

        public void SetGreen(int value)
        {
            green = value;
        }

        public int GetBlue()
        {
            return blue;
        }

        public void SetBlue(int value)
        {
            blue = value;
        }
    }

    internal sealed class CacheKeyComparer
    {
        public override bool Equals(object obj)
        {
            object[] values = obj as object[];
            if (values != null && values.Length == 2 && values[0] is int && values[1] is System.Type)
            {
                return IsMismatch((int)values[0], (System.Type)values[1]);
            }
            // For any other key shape this is plain reference equality, which is false for a
            // freshly built array.
            return base.Equals(obj);
        }

        private bool IsMismatch(int id, System.Type type)
        {
            ColorTriple entry = null;
            if (HandlerRegistry2.entries.TryGetValue(id, out entry))
            {
                int code = ComputeCode(entry.GetRed(), entry.GetGreen(), type);
                // An id that was never registered counts as a match, so it never triggers the
                // scramble.
                return !(entry.GetBlue() == code);
            }
            return false;
        }

        private int ComputeCode(int first, int second, System.Type type)
        {
            // For first = 5 and second = 3: (5 - 3) << 2 = 8 and 3 << 2 = 12, and 8 | 12 = 12.
            // That result is then OR-ed with the hash of the type's full name. Because OR can only
            // set bits, different inputs can produce the same code.
            int shiftedDifference = (first - second) << 2;
            int shiftedSecond = second << 2;
            return shiftedDifference | shiftedSecond | StringHasher2.ComputeHash(type.FullName);
        }
    }

    private sealed class StreamScrambler
    {
        public override bool Equals(object obj)
        {
            ZenviNor.StreamContainer container = obj as ZenviNor.StreamContainer;
            if (container != null)
            {
                Scramble(container);
            }
            return base.Equals(obj);
        }

        private void Scramble(ZenviNor.StreamContainer container)
        {
            // This overwrites a quarter of the stream, centred in it. For a length of 100 the
            // count is 25 and the start is floor(75 / 2) = 37, so bytes 37 through 61 are
            // replaced. A stream shorter than 4 bytes gives a count of 0 and is left unchanged.
            long count = (long)System.Math.Floor(container.Length / 4d);
            long start = (long)System.Math.Floor((container.Length - count) / 2d);
            container.Seek(start, ZenviNor.SeekOrigin.Begin);
            System.Random random = new System.Random();
            for (int i = 0; i < count; i++)
            {
                // Next(255) returns values from 0 to 254, so a byte of 255 is never written.
                container.WriteByte((byte)random.Next(255));
            }
            container.Flush();
            // Rewinding lets the caller read the scrambled stream from its start.
            container.SeekBegin();
        }
    }
}
internal static class RasterHelpers
{
    public static Canvas2 CreateRaster(CadRasterImage2 image)
    {
        // Only RasterCanvas images are supported; any other image type throws.
        RasterCanvas canvas = (RasterCanvas)((image is RasterCanvas) ? image : throw new System.NotSupportedException(ResourceStrings2.GetString(-923696562)));
        int[] pixels = canvas.ReadPixels(canvas.__n18bb25ccec122b23cebc0db1());
        RasterImage3 raster = new RasterImage3(canvas.GetDpiX(), canvas.GetDpiY());
        try
        {
            BitmapIo.WritePixels(raster, pixels, canvas.__n18bb25ccec122b23cebc0db1(), canvas.GetPalette());
            return raster;
        }
        catch
        {
            // The caller never receives the raster on failure, so it is disposed here before
            // rethrowing.
            raster.Dispose();
            throw;
        }
    }

    internal static RasterImage3 ResizeRaster(RasterImage3 source, IntRectangle bounds)
    {
        // The output is clamped to the source size. For bounds of 200x100 over a 150x80 source,
        // the result is 150x80. The row buffer still takes the bounds width (200) so that
        // ReadPixels always has room for a full row.
        int height = System.Math.Min(bounds.GetHeight(), source.GetHeight());
        int width = System.Math.Min(bounds.GetWidth(), source.GetWidth());
        int[] row = new int[bounds.GetWidth()];
        ZenviNor.Rectangle rectangle = new ZenviNor.Rectangle(bounds.GetLeft(), 0, width, 1);
        ZenviNor.Rectangle destRect = new ZenviNor.Rectangle(0, 0, width, 1);
        RasterImage3 result = new RasterImage3(width, height, source.GetHandle());
        result.SetResolution(source.GetDpiX(), source.GetDpiY());
        BufferedItems transform = source.GetTransform();
        ZenviNor.IColorPalette imageColorPalette = null;
        // A palette is built only when the source transform has entries. Otherwise pixels are
        // written with a null palette.
        if (transform != null && transform.GetItems().Length != 0)
        {
            result.SetTransform(transform);
            Color2[] colors = transform.GetItems();
            int[] argbValues = new int[colors.Length];
            int index = 0;
            foreach (Color2 color in colors)
            {
                argbValues[index++] = color.fgnh();
            }
            imageColorPalette = new ZenviNor.ColorPalette(argbValues);
        }
        for (int i = 0; i < height; i++)
        {
            // Each pass copies a single row, offset by the bounds top on the source side and
            // starting at 0 on the destination side.
            rectangle.Y = bounds.GetTop() + i;
            destRect.Y = i;
            BitmapIo.ReadPixels(source, row, rectangle);
            BitmapIo.WritePixels(result, row, destRect, imageColorPalette);
        }
        return result;
    }

    internal static Canvas2 ToRaster(this CadRasterImage2 image)
    {
        RasterCanvas canvas = (RasterCanvas)((image is RasterCanvas) ? image : throw new System.NotSupportedException(ResourceStrings2.GetString(-923696562)));
        RasterImage3 disposable = new RasterImage3(canvas.GetDpiX(), canvas.GetDpiY());
        RasterSink sink = new RasterSink(disposable, canvas.GetPalette());
        // Synchronized canvases go through an alpha-premultiply filter that wraps the sink. All
        // other canvases write straight to the sink.
        IRegionFiller filler = (canvas.IsSynchronized() ? new AlphaPremultiplyFilter(sink) : ((IRegionFiller)sink));
        RenderCache renderCache = RenderCache.GetInstance();
        // The canvas is registered with the cache before Render is called on it.
        renderCache.Register(canvas, renderCache.GetHashCode() ^ canvas.GetHashCode());
        renderCache.Render(canvas, canvas.__n18bb25ccec122b23cebc0db1(), filler);
        return disposable;
    }

    private sealed class RasterSink : IRegionFiller
    {
        private readonly RasterImage3 raster;

        private readonly ZenviNor.IColorPalette palette;

        public RasterSink(RasterImage3 raster, ZenviNor.IColorPalette palette)
        {
            this.raster = raster;
            this.palette = palette;
        }

        public void FillRegion(ZenviNor.Rectangle region, int[] pixels, ZenviNor.Point start, ZenviNor.Point end)
        {
            BitmapIo.WritePixels(raster, pixels, region, palette);
        }
    }
}
internal sealed class DxbImageHandler : FormatLoaderBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[1] { ProductEdition.DXB };
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Collections.Generic.List<ZenviNor.FileFormat> GetFormats()
    {
        return new System.Collections.Generic.List<ZenviNor.FileFormat> { ZenviNor.FileFormat.DXB };
    }

    public override IImageLoader2 GetProbe()
    {
        return new CadImporter();
    }
}
internal sealed class PayloadHolder
{
    private byte[] payload;

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }
}
internal abstract class OffsetRecord : StyledElement
{
    private long offset;

    internal long GetOffset()
    {
        return offset;
    }

    internal void SetOffset(long value)
    {
        offset = value;
    }
}
internal sealed class XmlPart : XmlSerializerBase, ByteChunk, IEntityVisitor3, IFilterable, IVisitor2
{
    private System.Xml.XmlElement element;

    /// <summary>
    /// This default stays in place unless the constructor receives a non-empty name.
    /// </summary>
    private string elementName = ResourceStrings2.GetString(-923386845);

    internal XmlPart(string name, IStreamStore store) : base(ResourceStrings2.GetString(-923386822), string.Empty, ResourceStrings2.GetString(-923386859), store)
    {
        if (!string.IsNullOrEmpty(name))
        {
            elementName = name;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetElementName()
    {
        return elementName;
    }

    internal System.Xml.XmlElement GetElement()
    {
        return element;
    }

    private void SetElement(System.Xml.XmlElement value)
    {
        element = value;
    }

    public void CreateDocument(IStreamWriter2 writer)
    {
        if (writer == null)
        {
            // A writer is required even though the document is created without using it.
            throw new System.Exception(ResourceStrings2.GetString(-923386457));
        }
        SetDocument(new System.Xml.XmlDocument());
        SetElement(GetDocument().CreateElement(GetPrefix(), GetName7(), GetNamespaceUri()));
        SetCurrentElement(GetElement());
        GetDocument().AppendChild(GetElement());
    }

    public System.IO.Stream ToStream()
    {
        if (GetDocument() == null)
        {
            return null;
        }
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        GetDocument().Save(stream);
        stream.Flush();
        // The position is rewound so callers can read the saved XML from its start.
        stream.Position = 0L;
        return stream;
    }

    public bool Accepts(IStreamWriter2 writer)
    {
        if (writer == null)
        {
            return false;
        }
        if (GetContext() == null)
        {
            return false;
        }
        try
        {
            writer.SetStream(GetContext().GetStream(elementName));
            if (writer.GetStream() == null)
            {
                return false;
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            document.XmlResolver = null;
            document.Load(writer.GetStream());
            SetElement(document.DocumentElement);
            // An empty document yields no root element and is treated as a failed load.
            if (GetElement() == null)
            {
                return false;
            }
            SetPrefix(GetElement().Prefix);
            SetName(GetElement().LocalName);
            SetNamespaceUri(GetElement().NamespaceURI);
            SetCurrentElement(GetElement());
        }
        catch
        {
            return false;
        }
        return true;
    }

    public override void Visit35(INamedElement namedElement)
    {
    }

    public override bool Visit(INamedElement namedElement)
    {
        return true;
    }
}
internal struct AssociationHeader
{
    public ZenviNor.FileFormats.Dgn.V8.Model.Structs.AssocPointRootType RootType;

    public AssociationSet Association;

    public AssociationHeader Read(System.IO.BinaryReader reader)
    {
        // The root type must be read first because it selects how the association that follows is
        // parsed.
        RootType = (ZenviNor.FileFormats.Dgn.V8.Model.Structs.AssocPointRootType)reader.ReadInt32();
        Association = default(AssociationSet).ReadAssociation(reader, RootType);
        return this;
    }
}
internal sealed class SetRegistry<T0> where T0 : struct
{
    private static FormatHandler4 handler;

    private static string name;

    /// <summary>
    /// The set is static, so every SetRegistry instance with the same T0 shares the same items,
    /// handler and name.
    /// </summary>
    private static readonly System.Collections.Generic.HashSet<T0> items;

    static SetRegistry()
    {
        items = new System.Collections.Generic.HashSet<T0>();
    }

    public void SetHandler(string handlerName, FormatHandler4 formatHandler)
    {
        SetRegistry<T0>.name = handlerName;
        SetRegistry<T0>.handler = formatHandler;
    }

    public FormatHandler4 GetHandler()
    {
        return SetRegistry<T0>.handler;
    }

    public bool TryAdd(T0 item)
    {
        return SetRegistry<T0>.items.Add(item);
    }

    public bool Contains(T0 item)
    {
        return SetRegistry<T0>.items.Contains(item);
    }
}
internal struct EntryBlock : RecordBase6
{
    private FlaggedRecord page;

    public uint First;

    public uint Second;

    public ColorTable2[] Tables;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    public EntryBlock Read(System.IO.BinaryReader reader)
    {
        // The page record is read first because it controls how the tables at the end of the block
        // are read.
        SetPage(default(FlaggedRecord).ReadFrom(reader));
        First = reader.ReadUInt32();
        Second = reader.ReadUInt32();
        Tables = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
internal struct SizeRecord
{
    public int Kind;

    public uint Size;

    public uint Offset;

    /// <summary>
    /// This reads 12 bytes: an int32 kind followed by two uint32 values.
    /// </summary>
    public SizeRecord Read(System.IO.BinaryReader reader)
    {
        Kind = reader.ReadInt32();
        Size = reader.ReadUInt32();
        Offset = reader.ReadUInt32();
        return this;
    }
}
internal sealed class DwfWriter : IRenderOptions3, System.IDisposable
{
    private ImageHandler handler;

    private ZenviNor.ImageOptions.DwfOptions options;

    private UniqueIdentifier identifier;

    private ZenviNor.WatermarkGuard.IWatermarkGuardService watermarkGuard;

    private DwfOutput output;

    private double scale;

    private string text;

    private System.IO.Stream sink;

    internal DwfWriter(System.IO.Stream stream, ZenviNor.ImageOptions.DwfOptions dwfOptions)
    {
        options = dwfOptions;
        SetSink(stream);
        identifier = new UniqueIdentifier(default(System.Guid?));
        handler = new ImageHandler((IStreamStore)new ResourceArchive2());
        handler.GetOptions().SetTitle3(identifier.FormatAsString());
        IMixedVisitor item = new PageItem();
        handler.GetOptions().__nf0e18f6a547550806f035040().Add(item);
        if (handler.GetOptions().__nace2852bfad73dfa220b46cb().Count <= 0)
        {
            handler.GetOptions().__nace2852bfad73dfa220b46cb().Add(handler.GetOptions().__nace2852bfad73dfa220b46cb().__n8e23570b87ba80ec7de87996());
        }
        IMultiVisitor item2 = handler.GetOptions().__nace2852bfad73dfa220b46cb()[0].__n8e23570b87ba80ec7de87996();
        item2.SetName(ResourceStrings2.GetString(-923399238));
        item2.SetLabel(ResourceStrings2.GetString(-923307556));
        handler.GetOptions().__nace2852bfad73dfa220b46cb()[0].Add(item2);
        // The default scale is 100000 and is passed to the output writer when it is created.
        SetScale(100000.0);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DwfOutput GetColor()
    {
        return output;
    }

    private void SetOutput(DwfOutput value)
    {
        output = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetScale()
    {
        return scale;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value)
    {
        scale = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string __n4f99906dcef07c92361d8d0b()
    {
        return text;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void __n549ab6aade1dc9e896f49bb5(string value)
    {
        text = value;
    }

    internal System.IO.Stream GetSink()
    {
        return sink;
    }

    private void SetSink(System.IO.Stream value)
    {
        sink = value;
    }

    public void Reset()
    {
        if (handler == null)
        {
            return;
        }
        // The stream map is taken before the handler is disposed by the using block. Every entry
        // is written into the zip, which is then saved to the sink.
        System.Collections.Generic.Dictionary<string, System.IO.Stream> streams = handler.GetStreams();
        using (handler)
        {
            ZipArchiveWriter zipArchiveWriter = new ZipArchiveWriter();
            try
            {
                foreach (System.Collections.Generic.KeyValuePair<string, System.IO.Stream> entry in streams)
                {
                    zipArchiveWriter.AddNewEntry(entry.Key, null, entry.Value);
                }
                zipArchiveWriter.Save(GetSink());
            }
            finally
            {
                ((System.IDisposable)zipArchiveWriter).Dispose();
            }
        }
    }

    public void __ne82eeff505f4d39a7d06fbbb(ToleranceValue tolerance)
    {
        ZenviNor.WatermarkGuard.WatermarkingStatus watermarkingStatus = ZenviNor.WatermarkGuard.WatermarkingStatus.UNKNOWN;
        if (watermarkGuard != null)
        {
            watermarkingStatus = watermarkGuard.EmbeddingStatus();
        }
        CodecBase codec = null;
        // The point quantizer is used only when options are present and the watermark guard
        // reported SUCCESS. A missing guard leaves the status UNKNOWN, so no codec is used.
        if (options != null && watermarkingStatus == ZenviNor.WatermarkGuard.WatermarkingStatus.SUCCESS)
        {
            codec = new PointQuantizer();
        }
        SetOutput(new DwfWhipWriter(new System.IO.MemoryStream(), options, GetScale(), tolerance, identifier, codec));
        byte[] buffer = new byte[12]
        {
            40, 87, 50, 68, 32, 86, 48, 54, 46, 48,
            48, 41
        };
        byte[] buffer2 = buffer;
        // This fixed 12-byte header goes at the start of the output stream, before anything else
        // is written.
        GetColor().OpenStream().Write(buffer2, 0, buffer2.Length);
    }

    public void Dispose()
    {
        if (GetColor() != null && GetColor().OpenStream() != null)
        {
            GetColor().OpenStream().Dispose();
        }
    }

    public void SetWatermarkGuard(ZenviNor.WatermarkGuard.IWatermarkGuardService service)
    {
        watermarkGuard = service;
    }
}
internal struct PackedFlags5
{
    private ushort bits;

    public ushort GetFlagA()
    {
        return (ushort)(bits & 1);
    }

    public void SetFlagA(ushort value)
    {
        // The mask -2 clears bit 0, and only the low bit of value is kept.
        bits = (ushort)((bits & -2) | (value & 1));
    }

    public ushort GetFlagB()
    {
        return (ushort)((bits & 2) >> 1);
    }

    public void SetFlagB(ushort value)
    {
        // The mask -3 clears bit 1. The low bit of value is moved into bit 1.
        bits = (ushort)((bits & -3) | ((value << 1) & 2));
    }

    public ushort GetValue()
    {
        // The value occupies the upper 14 bits. For bits = 13, FlagA is 1, FlagB is 0 and the
        // value is 3.
        return (ushort)((bits & 65532) >> 2);
    }

    public void SetValue(ushort value)
    {
        // Only the low 14 bits of value fit. Higher bits are shifted out and dropped.
        bits = (ushort)((bits & -65533) | ((value << 2) & 65532));
    }

    public PackedFlags5 Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt16();
        return this;
    }
}
internal sealed class DimensionRecord : ComponentBase2
{
    private string name;

    private int width;

    private int height;

    private int depth;

    public string GetName()
    {
        // The getter normalizes as well, so a name set by any route comes back normalized.
        name = ByteOrderMarks.NormalizeBom(name);
        return name;
    }

    public void SetName(string value)
    {
        name = ByteOrderMarks.NormalizeBom(value);
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }
}
internal sealed class ShapeVisitor : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        CachedCountProvider provider = (CachedCountProvider)(object)((element is CachedCountProvider) ? element : throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name));
        // The count is stored as a 16-bit word in both directions.
        provider.SetCachedCount(reader.ReadUInt16());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        CachedCountProvider provider = (CachedCountProvider)((element is CachedCountProvider) ? element : throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name));
        writer.WriteWord(provider.GetCount());
    }
}
internal sealed class ClipRegion2 : ShapeBase2
{
    private ZenviNor.Rectangle bounds;

    private ZenviNor.Point[] points;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public ZenviNor.Point[] GetPoints()
    {
        return points;
    }

    public void SetPoints(ZenviNor.Point[] value)
    {
        points = value;
    }
}
internal static class PointFStreams
{
    public static ZenviNor.PointF[] ReadPoints(int count, System.IO.BinaryReader reader)
    {
        // Each point is two int16 values, X then Y, so 4 bytes per point. A negative count throws.
        ZenviNor.PointF[] array = new ZenviNor.PointF[count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new ZenviNor.PointF(reader.ReadInt16(), reader.ReadInt16());
        }
        return array;
    }

    public static void WritePoints(ZenviNor.PointF[] points, System.IO.BinaryWriter writer)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Coordinates are cast to short, so fractions are truncated and out-of-range values
            // wrap.
            writer.Write((short)points[i].X);
            writer.Write((short)points[i].Y);
        }
    }

    public static ZenviNor.PointF[] ReadPoints(int start, int end, System.IO.BinaryReader reader)
    {
        // If end is less than start, the array size is negative and this throws.
        ZenviNor.PointF[] array = new ZenviNor.PointF[end - start];
        if (start > 0)
        {
            reader.BaseStream.Seek((long)start << 2, System.IO.SeekOrigin.Current);
        }
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new ZenviNor.PointF(reader.ReadInt16(), reader.ReadInt16());
        }
        return array;
    }

    public static void WritePoints(ZenviNor.PointF[] points, int start, System.IO.BinaryWriter writer)
    {
        if (start > 0)
        {
            // Only a start of 0 is supported for writing.
            throw new System.NotImplementedException();
        }
        WritePoints(points, writer);
    }
}
internal sealed class PassThroughProcessor : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        DataHolder2 holder = (DataHolder2)(object)shape;
    }
}
internal sealed class UqsSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, System.IO.BinaryWriter writer)
    {
        // The writer writes X, Y, Z and W in that order, which is the order a reader must follow.
        ShortVector4 vector = (ShortVector4)(object)value;
        writer.Write(vector.GetX());
        writer.Write(vector.GetY());
        writer.Write(vector.GetZ());
        writer.Write(vector.GetW());
    }
}
