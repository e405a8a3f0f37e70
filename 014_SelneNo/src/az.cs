/*
 * Holds unrelated helpers for graphics and image formats. StyleBuilder appends style text to an
 * SvgWriter and returns itself so calls can be chained. ModernContainerReader checks a count and a
 * byte length, Brotli-decompresses a block and splits it into entries sorted by name. Other
 * classes read or write single records for EMF, WMF and descriptor-based streams, or map enum
 * values to strings. ColorFactory fills in header fields from decoder state, writes a chain of
 * length-prefixed big-endian boxes, and later goes back to patch the length of the codestream box.
 */
using System;

/// <summary>
/// Keeps no state apart from the writer, so several builders over one SvgWriter all write into the
/// same output in the order they are called.
/// </summary>
internal sealed class StyleBuilder
{
    private SvgWriter writer;

    public StyleBuilder(SvgWriter writer)
    {
        this.writer = writer;
    }

    /// <summary>
    /// Passes the text to the writer as given, with no escaping or separator, and returns this
    /// builder rather than the writer WriteText returns.
    /// </summary>
    public StyleBuilder WriteOperator(string text)
    {
        StyleBuilder builder = this;
        SvgWriter target = writer;
        string value = text;
        SvgWriter written = target.WriteText(value);
        StyleBuilder result = builder;

        return result;
    }

    /// <summary>
    /// Leaves formatting of the pattern and arguments to SvgWriter.WriteFormat; this method adds no
    /// text of its own.
    /// </summary>
    public StyleBuilder WriteOperatorWithArgs(string format, object[] args)
    {
        StyleBuilder builder = this;
        SvgWriter target = writer;
        string pattern = format;
        object[] values = args;
        target.WriteFormat(pattern, values);
        StyleBuilder result = builder;

        return result;
    }

    /// <summary>
    /// Writes a separator first and then a fixed operator through WriteOperator, so the operator
    /// never sits directly against earlier output.
    /// </summary>
    public StyleBuilder SaveState()
    {
        StyleBuilder builder = this;
        SvgWriter separated = writer.WriteSeparator(true);
        return WriteOperator(StringDecoder.DecodeString(313135078));
    }

    /// <summary>
    /// Writes a fixed closing operator before handing back the raw writer, so anything the caller
    /// writes to that writer comes after the builder's output.
    /// </summary>
    public SvgWriter GetStream()
    {
        WriteOperator(StringDecoder.DecodeString(312678077));
        StyleBuilder builder = this;

        return builder.writer;
    }

    /// <summary>
    /// Writes a prefix, the color and the terminator text that every setter in this class appends.
    /// An alpha part follows only when withAlpha is true and alpha is below 255. Alpha 128 is
    /// written as 128 / 255f, about 0.502, so the written value always lies in the range 0 to 1.
    /// </summary>
    public StyleBuilder SetColor(ArgbColor color, bool withAlpha)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313135096));
        ArgbColor value = color;
        SvgWriter colored = prefixed.WriteColor(value);
        colored.WriteText(StringDecoder.DecodeString(312476018));
        if (withAlpha)
        {
            if (color.GetAlpha() != byte.MaxValue)
            {
                // Uses the builder's own writer, which is the same object the color was written to
                // above, so the alpha text follows the color's terminator.
                writer.WriteText(StringDecoder.DecodeString(313134988)).WriteNumber((float)color.GetAlpha() / 255f).WriteText(StringDecoder.DecodeString(312476018));
            }
        }
        return this;
    }

    /// <summary>
    /// Writes a prefix, the color and the shared terminator. Alpha is never written here, unlike
    /// SetColor.
    /// </summary>
    public StyleBuilder SetStrokeColor(ArgbColor color)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313135000));
        ArgbColor value = color;
        SvgWriter colored = prefixed.WriteColor(value);
        colored.WriteText(StringDecoder.DecodeString(312476018));

        StyleBuilder result = this;

        return result;
    }

    /// <summary>
    /// Writes three fixed texts: the same prefix SetStrokeColor uses, then a fixed value, then the
    /// shared terminator.
    /// </summary>
    public StyleBuilder WriteName(string name)
    {
        StyleBuilder builder = this;
        SvgWriter written = builder.writer.WriteText(StringDecoder.DecodeString(313135000)).WriteText(StringDecoder.DecodeString(312695084)).WriteText(StringDecoder.DecodeString(312476018));
        return this;
    }

    /// <summary>
    /// Formats the width through WriteNumber, so the writer decides precision and number format.
    /// </summary>
    public StyleBuilder SetLineWidth(float width)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313135018));
        float value = width;
        SvgWriter written = prefixed.WriteNumber(value);
        written.WriteText(StringDecoder.DecodeString(312476018));

        StyleBuilder result = this;

        return result;
    }

    /// <summary>
    /// Writes the cap text as given, with no check, so callers must pass text that is already valid
    /// for the output.
    /// </summary>
    public StyleBuilder SetLineCap(string cap)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313132615));
        string value = cap;
        SvgWriter written = prefixed.WriteText(value);
        written.WriteText(StringDecoder.DecodeString(312476018));

        StyleBuilder result = this;

        return result;
    }

    /// <summary>
    /// Writes the join text as given, with no check, in the same prefix, value, terminator form as
    /// SetLineCap.
    /// </summary>
    public StyleBuilder SetLineJoin(string join)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313135035));
        string value = join;
        SvgWriter written = prefixed.WriteText(value);
        written.WriteText(StringDecoder.DecodeString(312476018));

        StyleBuilder result = this;

        return result;
    }

    /// <summary>
    /// Takes the limit as a string, not a number, so it is written verbatim and is not formatted
    /// through WriteNumber as SetLineWidth's value is.
    /// </summary>
    public StyleBuilder SetMiterLimit(string limit)
    {
        StyleBuilder builder = this;
        SvgWriter prefixed = builder.writer.WriteText(StringDecoder.DecodeString(313134921));
        string value = limit;
        SvgWriter written = prefixed.WriteText(value);
        written.WriteText(StringDecoder.DecodeString(312476018));

        StyleBuilder result = this;

        return result;
    }
}

/// <summary>
/// Works through helper members inherited from ContainerHelper. The header gives the descriptor
/// count (GetSlot4) and the compressed byte length (GetValue).
/// </summary>
internal sealed class ModernContainerReader : ContainerHelper, ISymbolTable
{
    private BinaryStreamReader reader;
    private UintValueHolder header;

    public ModernContainerReader(BinaryStreamReader reader, UintValueHolder header)
    {
        this.reader = reader;
        this.header = header;
    }

    /// <summary>
    /// Checks that the descriptor count does not exceed what ajdi reports for the reader, then
    /// reads that many descriptors. Next it checks that ajdi covers the compressed length, reads
    /// and Brotli-decompresses that many bytes, and lets ajcs decode each entry from the shared
    /// data while advancing one offset. Keys are compared ordinally, so "B" sorts before "a", and a
    /// repeated key keeps the entry decoded last.
    /// </summary>
    public System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> GetEntries()
    {
        System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> local = new System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry>(StringComparer.Ordinal);
        // The (long)(ulong) cast compares the unsigned count without sign problems, and because
        // this check comes first, the int cast used to size the array below gets a count that has
        // passed it.
        if ((long)(ulong)header.GetSlot4() > ajdi(reader))
        {
            throw new ContainerException(StringDecoder.DecodeString(312483633));
        }
        ContainerHelper.cmp[] array = new ContainerHelper.cmp[(int)header.GetSlot4()];
        for (int i = 0; i < (long)(ulong)header.GetSlot4(); i++)
        {
            array[i] = ajcr(reader);
        }
        if (ajdi(reader) < (long)(ulong)header.GetValue())
        {
            // The message is formatted with the expected compressed length and the value ajdi
            // returned, so a failure reports both numbers.
            throw new ContainerException(string.Format(StringDecoder.DecodeString(312483649), header.GetValue(), ajdi(reader)));
        }
        byte[] array2 = reader.ReadBytes((int)header.GetValue());
        byte[] data = CompressionHelpers.DecompressBrotli(array2);
        // ajct receives all descriptors and the decompressed length before any entry is decoded,
        // and ajcp is replaced by a new instance so no state carries over from an earlier call.
        ajct(array, (uint)data.Length);
        ajcp = new ContainerHelper.cml();
        // One offset is shared by every ajcs call, so entries are decoded strictly in descriptor
        // order; each call moves the offset past the entry it consumed.
        int offset = 0;
        for (int j = 0; j < (long)(ulong)header.GetSlot4(); j++)
        {
            local[array[j].ajgd()] = ajcs(data, array[j], j, ref offset);
            // Checked after each entry, so an offset that runs past the decompressed data throws
            // before the next descriptor is used.
            if (offset > data.Length)
            {
                throw new ContainerException(StringDecoder.DecodeString(312483633));
            }
        }
        // Runs after every entry is in the dictionary, so ajcz sees the complete sorted set.
        ajcz(data, array, local);
        return local;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SlotStore GetIndex()
    {
        return header;
    }
}

/// <summary>
/// Holds one index and a list of packed 32-bit values read from a GeometryReader.
/// </summary>
internal sealed class RecordTable3 : IItemProvider
{
    private PackedValue[] entries;
    private int index;

    /// <summary>
    /// Reads in a fixed order: an int32 index, an int16 that is discarded, an int16 count, then
    /// count int32 values, each wrapped in a PackedValue. Count is a signed 16-bit value, so there
    /// are at most 32767 entries; a negative count makes the array allocation throw
    /// OverflowException.
    /// </summary>
    internal void ReadFrom(GeometryReader reader)
    {
        index = reader.ReadInt32();
        reader.ReadInt16();
        int count = reader.ReadInt16();
        entries = new PackedValue[count];
        for (int i = 0; i < (long)count; i++)
        {
            entries[i] = new PackedValue(reader.ReadInt32());
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndex()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        index = value;
    }

    /// <summary>
    /// Always reports the same kind whatever was read.
    /// </summary>
    PixelKind2 IItemProvider.GetItem()
    {
        return PixelKind2.JavaCanvasPath;
    }

    internal PackedValue[] GetEntries()
    {
        return entries;
    }
}

internal sealed class ModeConverter3 : ValueConverter<InnerReader>
{
    /// <summary>
    /// Maps each of the five handled modes to a fixed string. Any other value, including an
    /// undefined cast, throws ArgumentException.
    /// </summary>
    public override string Encode(InnerReader value)
    {
        InnerReader mode = value;
        switch (mode)
        {
            case InnerReader.Lifo:
                return StringDecoder.DecodeString(312694523);
            case InnerReader.ArgbHtml:
                return StringDecoder.DecodeString(312694408);
            case InnerReader.TopRightHtml:
                return StringDecoder.DecodeString(312694427);
            case InnerReader.Cmyk:
                return StringDecoder.DecodeString(312694283);
            case InnerReader.Ycck:
                return StringDecoder.DecodeString(312694343);
        }
        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Lower-cases the input before comparing it with the same strings Encode returns. A null value
    /// throws on ToLower, and a string with no match throws ArgumentException, so this method never
    /// returns false.
    /// </summary>
    public override bool TryParse(string value, out InnerReader mode)
    {
        string text = value.ToLower();
        if (text == StringDecoder.DecodeString(312694523))
        {
            mode = InnerReader.Lifo;
            return true;
        }
        if (text == StringDecoder.DecodeString(312694408))
        {
            mode = InnerReader.ArgbHtml;
            return true;
        }
        if (text == StringDecoder.DecodeString(312694427))
        {
            mode = InnerReader.TopRightHtml;
            return true;
        }
        if (text == StringDecoder.DecodeString(312694283))
        {
            mode = InnerReader.Cmyk;
            return true;
        }
        if (text == StringDecoder.DecodeString(312694343))
        {
            mode = InnerReader.Ycck;
            return true;
        }
        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
}

internal sealed class ColorSpaceObject : ValueNodeBase
{
    private bool isDefault;
    private int index;

    /// <summary>
    /// Uses reference equality with the catalog value bvkw. Only that exact instance marks the
    /// object as default, and it then leaves index at 0. Any other value is converted through
    /// CssLength and cast to int, which drops any fractional part.
    /// </summary>
    private ColorSpaceObject(ValueBase value) : base(value)
    {
        if (ReferenceEquals(value, ValueCatalog.StandardProperties.bvkw))
        {
            isDefault = true;
            return;
        }
        index = (int)CssLength.FromCssValueOrKeyword(value).asaf();
    }

    /// <summary>
    /// The constructor is private, so this is the only way to create an instance.
    /// </summary>
    internal static ColorSpaceObject Create(ValueBase value)
    {
        return new ColorSpaceObject(value);
    }

    public bool IsDefault()
    {
        return isDefault;
    }

    public int Index()
    {
        return index;
    }
}

[Tag]
internal sealed class ImageFormatHandler04 : PsdFormatHandler3
{
    /// <summary>
    /// Only checks the signature constant; no other part of the stream is examined.
    /// </summary>
    public override bool IsValidStream(SelneNo.StreamContainer stream)
    {
        return IsSignatureValid(stream, 1819242087);
    }

    /// <summary>
    /// Reads a section with the same constant IsValidStream checks, then four more bytes as a
    /// big-endian int32, so the bytes 00 00 01 00 store 256.
    /// </summary>
    public override KeyedStreamBlock LoadImage(SelneNo.StreamContainer stream)
    {
        IntegerBlock block = new IntegerBlock(ReadSection(stream, typeof(IntegerBlock), 1819242087));
        byte[] buffer = PsdIoHelpers.ReadBytes(stream, 4L);
        block.SetValue(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
        return block;
    }
}

[Tag]
internal sealed class ExportContext : ProfileSettings
{
    private SurfaceState surface;
    private Vector3D options;
    private int frameIndex;

    public int FrameIndex()
    {
        return frameIndex;
    }

    public void FrameIndex(int value)
    {
        frameIndex = value;
    }

    public Vector3D Options()
    {
        return options;
    }

    public void Options(Vector3D value)
    {
        options = value;
    }

    /// <summary>
    /// Sets a fixed parameter kind, and sets default options built from three group codes, which
    /// ResetState later overwrites.
    /// </summary>
    public ExportContext(byte[] data, SurfaceState surface) : base(data)
    {
        this.surface = surface;
        paq(ParameterKind.Cmyk4);
        options = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    }

    /// <summary>
    /// Each read advances the shared data in order: the name, a par value that is discarded, the
    /// frame index, three scales, three option components, another discarded par value, then the
    /// label. Changing this order would put values into the wrong fields.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();
        SetName(paw(surface));
        par();
        FrameIndex(par());
        SetScaleX(pat());
        SetScaleY(pat());
        SetScaleZ(pat());
        Options().abec().Value = pat();
        Options().abee().Value = pat();
        Options().GetBackingValue().Value = pat();
        par();
        SetLabel(paw(surface));
    }
}

[Tag]
internal sealed class PsdStructureReader : IStreamProbe
{
    /// <summary>
    /// True only when exactly eight bytes are read and the two big-endian int32 values equal the
    /// expected constants; a short read returns false.
    /// </summary>
    public bool IsValidHeader(SelneNo.StreamContainer stream, int index)
    {
        bool result = false;
        byte[] bytes = new byte[8];
        if (stream.Read(bytes) == 8)
        {
            int num = ByteOrderConverter.ReadInt32BigEndian(bytes, 0);
            int num2 = ByteOrderConverter.ReadInt32BigEndian(bytes, 4);
            if (num == 943868237 && num2 == 1399800687)
                result = true;
        }
        return result;
    }

    /// <summary>
    /// Always seeks to offset 8, whatever the stream's current position. There it reads a section
    /// length and a value that must equal 16, or PsdImageException is thrown. After the descriptor
    /// it seeks to 8 + 4 + length, so a length of 200 ends at 212 however much ReadDescriptor
    /// consumed.
    /// </summary>
    public ResourceBase ReadHeader(SelneNo.StreamContainer stream, int index)
    {
        int offset = 8;
        stream.Seek(offset, SelneNo.SeekOrigin.Begin);
        byte[] bytes = PsdIoHelpers.ReadBytes(stream, 8L);
        int num = ByteOrderConverter.ReadInt32BigEndian(bytes, 0);
        if (ByteOrderConverter.ReadInt32BigEndian(bytes, 4) != 16)
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312893458));
        ColorDescriptor descriptor = new ColorDescriptor();
        ReadDescriptor(stream, descriptor);
        stream.Seek(offset + 4 + num, SelneNo.SeekOrigin.Begin);
        return descriptor;
    }

    /// <summary>
    /// Reads a swapped Unicode name, a class id from a length-prefixed block, then an int32 item
    /// count. Each item is loaded through the registry from the underlying stream. Items whose
    /// class name matches a fixed string are cast to ClassDefinition and turned into the color, so
    /// a later match replaces an earlier one.
    /// </summary>
    private static void ReadDescriptor(SelneNo.StreamContainer stream, ColorDescriptor descriptor)
    {
        string name = PsdIoHelpers.ReadSwappedUnicodeString(stream);
        ClassIdentifier classId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        descriptor.Assign(name, classId);
        int num = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        for (int i = 0; i < (long)num; i++)
        {
            KeyedStreamBlock block = FormatHandlerRegistry2.LoadImage(stream.Stream);
            if (block.GetKeyName().GetClassName() == StringDecoder.DecodeString(312975246))
            {
                ClassDefinition definition = (ClassDefinition)block;
                descriptor.Color = PsdDescriptorConverter.ToColor(definition);
            }
        }
    }
}

internal sealed class CreateColorSpaceWRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Fields are read in record order: handle, color space, flags, data size, then data. Data is
    /// read only when the size is positive. The ref record is replaced with the specialized
    /// instance and the method always returns true.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpaceW emfCreateColorSpaceW = new SelneNo.FileFormats.Emf.Emf.Records.EmfCreateColorSpaceW(record);
        emfCreateColorSpaceW.IhCS = reader.ReadInt32();
        emfCreateColorSpaceW.Lcs = WmfColorSpaceReader.ReadColorSpace(reader);
        emfCreateColorSpaceW.DwFlags = reader.ReadInt32();
        emfCreateColorSpaceW.CbData = reader.ReadInt32();
        if (emfCreateColorSpaceW.CbData > 0)
        {
            emfCreateColorSpaceW.Data = reader.ReadBytes(emfCreateColorSpaceW.CbData);
        }
        record = emfCreateColorSpaceW;
        return true;
    }

    /// <summary>
    /// Writes no bytes to the writer; it only sets the config value to Unicode.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        config.Value = ContextState.Unicode;
    }
}

/// <summary>
/// Expects Create, then Initialize, then Write, then Finish on the same instance and on one
/// seekable stream. Write records where the codestream box starts, and Finish patches that box's
/// length after the codestream has been written.
/// </summary>
internal sealed class ColorFactory
{
    /// <summary>
    /// Set by WriteCodestreamPlaceholder and read by WriteCodestreamLength. Each instance holds
    /// its own value, so each Write is followed by its own Finish.
    /// </summary>
    private long codestreamBoxOffset;

    private uint brand;
    private uint minorVersion;
    private uint compatibilityCount;
    private uint[] compatibilityList;
    /// <summary>
    /// Create assigns its members directly through the field.
    /// </summary>
    private gnn.gno profileInfo;
    /// <summary>
    /// Copied from the image during Initialize.
    /// </summary>
    private bool sourceFlag;
    private ImageContext source;
    private FillDefaults context;
    private uint height;
    private uint width;
    private uint layerCount;
    private uint depth;
    private OffsetTriple[] items;
    private uint kind;
    private uint extra1;
    private uint extra2;
    private uint intent;
    /// <summary>
    /// Holds (whq - 1) + (whu &lt;&lt; 7) of the first entry, or 255 when entries differ in whq.
    /// WriteHeaderBox uses 255 to add an extra block.
    /// </summary>
    private uint flags2;
    private uint reserved1;
    private uint reserved2;

    public FillDefaults GetContext()
    {
        return context;
    }

    public void SetContext(FillDefaults value)
    {
        context = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetLayerCount()
    {
        return layerCount;
    }

    public void SetLayerCount(uint value)
    {
        layerCount = value;
    }

    public uint GetDepth()
    {
        return depth;
    }

    public void SetDepth(uint value)
    {
        depth = value;
    }

    public OffsetTriple[] GetItems()
    {
        return items;
    }

    public void SetItems(OffsetTriple[] value)
    {
        items = value;
    }

    public ImageContext GetSource()
    {
        return source;
    }

    public void SetSource(ImageContext value)
    {
        source = value;
    }

    public gnn.gno GetProfileInfo()
    {
        return profileInfo;
    }

    public uint GetKind()
    {
        return kind;
    }

    private void SetKind(uint value)
    {
        kind = value;
    }

    public uint GetExtra1()
    {
        return extra1;
    }

    private void SetExtra1(uint value)
    {
        extra1 = value;
    }

    public uint GetExtra2()
    {
        return extra2;
    }

    private void SetExtra2(uint value)
    {
        extra2 = value;
    }

    public uint GetIntent()
    {
        return intent;
    }

    private void SetIntent(uint value)
    {
        intent = value;
    }

    public uint GetFlags2()
    {
        return flags2;
    }

    private void SetFlags2(uint value)
    {
        flags2 = value;
    }

    public uint GetReserved1()
    {
        return reserved1;
    }

    private void SetReserved1(uint value)
    {
        reserved1 = value;
    }

    public uint GetReserved2()
    {
        return reserved2;
    }

    private void SetReserved2(uint value)
    {
        reserved2 = value;
    }

    /// <summary>
    /// The flag argument is not read. The context comes from FillDefaults.cdid, and the profileInfo
    /// members are set to null, zero or false.
    /// </summary>
    public static ColorFactory Create(bool flag)
    {
        ColorFactory local = new ColorFactory();
        local.SetContext(FillDefaults.cdid());
        local.profileInfo.bgsb = null;
        local.profileInfo.bgsc = 0u;
        local.profileInfo.bgsd = null;
        local.profileInfo.bgse = null;
        local.profileInfo.bgsf = false;
        return local;
    }

    /// <summary>
    /// Returns without changes when any argument is null or the count is outside 1 to 16384,
    /// leaving the factory as Create left it. Width is GetLength - GetVersion and height is
    /// GetFlags - GetTag, so 1024 and 0 give a width of 1024; these are uint values, so a smaller
    /// first operand wraps around.
    /// </summary>
    public static void Initialize(ColorFactory factory, ImageContext image, DecoderState2 state)
    {
        if (factory == null || image == null || state == null)
        {
            return;
        }
        if (state.GetCount() < 1u || state.GetCount() > 16384u)
        {
            return;
        }
        FillDefaults.cdie(factory.GetContext(), image, state);
        factory.brand = 1785737760u;
        factory.minorVersion = 0u;
        factory.compatibilityCount = 1u;
        factory.compatibilityList = new uint[(int)factory.compatibilityCount];
        factory.compatibilityList[0] = 1785737760u;
        factory.SetLayerCount(state.GetCount());
        factory.SetItems(new OffsetTriple[(int)factory.GetLayerCount()]);
        factory.SetWidth(state.GetLength() - state.GetVersion());
        factory.SetHeight(state.GetFlags() - state.GetTag());
        int i;
        // With whq 8 and whu 0 the code is 7, and with whq 16 and whu 1 it is 15 + 128 = 143.
        uint firstDepth = state.GetEntries()[0].whq() - 1u;
        uint sign = state.GetEntries()[0].whu();
        factory.SetFlags2(firstDepth + (sign << 7));
        for (i = 0; i < (long)(ulong)state.GetCount(); i++)
        {
            uint entryDepth = state.GetEntries()[i].whq() - 1u;
            sign = state.GetEntries()[i].whu();
            // Only whq is compared, so entries that share whq but differ in whu keep the first
            // entry's code.
            if (firstDepth != entryDepth)
            {
                factory.SetFlags2(255u);
            }
        }
        factory.SetDepth(7u);
        factory.SetReserved1(0u);
        factory.SetReserved2(0u);
        for (int j = 0; j < (long)(ulong)state.GetCount(); j++)
        {
            factory.GetItems()[j] = new OffsetTriple();
            // Each item uses its own whq and its own whu.
            factory.GetItems()[j].SetThirdOffset(state.GetEntries()[j].whq() - 1u + (state.GetEntries()[j].whu() << 7));
        }
        // Kind 2 with intent 0 when there is extra data. Otherwise kind 1, with intent 16, 17 or
        // 18 chosen by color mode; any other mode leaves intent as it was, which is 0 on a new
        // instance.
        if (state.GetDataLength() > 0u)
        {
            factory.SetKind(2u);
            factory.SetIntent(0u);
        }
        else
        {
            factory.SetKind(1u);
            if (state.GetHeader() == ColorMode2.Srgb)
            {
                factory.SetIntent(16u);
            }
            else if (state.GetHeader() == ColorMode2.Grayscale)
            {
                factory.SetIntent(17u);
            }
            else if (state.GetHeader() == ColorMode2.Sycc)
            {
                factory.SetIntent(18u);
            }
        }
        factory.SetExtra1(0u);
        factory.SetExtra2(0u);
        factory.sourceFlag = image.aaja();
        factory.SetSource(image);
    }

    /// <summary>
    /// Returns false only for a null factory or state. The header boxes and the codestream
    /// placeholder are written before FillDefaults.cdif writes the codestream itself.
    /// </summary>
    public static bool Write(ColorFactory factory, DecoderState2 state, System.IO.Stream stream, BufferPool2 pool)
    {
        if (factory == null || state == null)
        {
            return false;
        }
        WriteHeaderBoxes(factory, stream);
        FillDefaults.cdif(factory.GetContext(), state, stream, pool);
        return true;
    }

    /// <summary>
    /// Must run after Write on the same stream, because it relies on the offset Write recorded;
    /// there is no null check here.
    /// </summary>
    public static void Finish(ColorFactory factory, System.IO.Stream stream)
    {
        FillDefaults.cdjo(factory.GetContext(), stream);
        WriteCodestreamLength(factory, stream);
    }

    /// <summary>
    /// The placeholder is written last, so its recorded offset is exactly where the data written by
    /// FillDefaults.cdif begins.
    /// </summary>
    private static void WriteHeaderBoxes(ColorFactory factory, System.IO.Stream stream)
    {
        if (factory == null)
        {
            return;
        }
        WriteSignatureBox(factory, stream);
        WriteFileTypeBox(factory, stream);
        WriteHeaderBox(factory, stream);
        WriteCodestreamPlaceholder(factory, stream);
    }

    private static void WriteFileTypeBox(ColorFactory factory, System.IO.Stream stream)
    {
        // Four-byte fields for length, tag, brand and minor version, plus four per compatibility
        // entry; with one entry the box is 16 + 4 = 20 bytes.
        uint boxLength = 16u + 4u * factory.compatibilityCount;
        StreamDataWriter writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false);
        try
        {
            writer.Write(boxLength);
            writer.Write(1718909296);
            writer.Write(factory.brand);
            writer.Write(factory.minorVersion);
            for (int i = 0; i < (long)(ulong)factory.compatibilityCount; i++)
            {
                writer.Write(factory.compatibilityList[i]);
            }
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }
    }

    private static void WriteHeaderBox(ColorFactory factory, System.IO.Stream stream)
    {
        // Two blocks, or three when flags2 is 255, plus one hso block at the end when the source's
        // aamc() is true.
        int count = (factory.GetFlags2() == 255u) ? 3 : 2;
        if (factory.GetSource().aamc())
        {
            count++;
        }
        JpegStageBase[] array = new JpegStageBase[count];
        if (factory.GetFlags2() == 255u)
        {
            array[0] = new MetaFileHeaderWriter(factory);
            array[1] = new SizedRecord(factory);
            array[2] = new PaletteRecordHandler2(factory);
        }
        else
        {
            array[0] = new MetaFileHeaderWriter(factory);
            array[1] = new PaletteRecordHandler2(factory);
        }
        if (factory.GetSource().aamc())
        {
            array[count - 1] = new hso(factory);
        }
        // Starts at 8 for the box's own length and tag. Each block's GetStateValue must equal the
        // bytes its ProcessBlock writes, so sizes of 22 and 15 give a declared length of 45.
        uint boxLength = 8u;
        StreamDataWriter result = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false);
        try
        {
            for (int i = 0; i < (long)count; i++)
            {
                boxLength += array[i].GetStateValue();
            }
            result.Write(boxLength);
            result.Write(1785737832);
            for (int j = 0; j < (long)count; j++)
            {
                array[j].ProcessBlock(result);
            }
        }
        finally
        {
            ((System.IDisposable)result).Dispose();
        }
    }

    private static void WriteCodestreamLength(ColorFactory factory, System.IO.Stream stream)
    {
        // Saves the current end position, goes back to the placeholder, and writes the length from
        // the placeholder to the end, so an offset of 100 and a position of 5100 give 5000. It
        // then returns to the end so later writes append.
        long position = stream.Position;
        stream.Seek(factory.codestreamBoxOffset, System.IO.SeekOrigin.Begin);
        StreamDataWriter writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false);
        try
        {
            writer.Write((uint)(position - factory.codestreamBoxOffset));
            writer.Write(1785737827);
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }
        stream.Seek(position, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// The offset is taken before the eight zero bytes are written; WriteCodestreamLength
    /// overwrites exactly those bytes with the length and tag.
    /// </summary>
    private static void WriteCodestreamPlaceholder(ColorFactory factory, System.IO.Stream stream)
    {
        byte[] array = new byte[8];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = 0;
        }
        factory.codestreamBoxOffset = stream.Position;
        stream.Write(array, 0, array.Length);
    }

    /// <summary>
    /// Writes a fixed 12-byte box: its length of 12, then two constant big-endian words.
    /// </summary>
    private static void WriteSignatureBox(ColorFactory factory, System.IO.Stream stream)
    {
        StreamDataWriter writer = new StreamDataWriter(EndianBitConverter2.GetBigEndianConverter(), stream, false);
        try
        {
            writer.Write(12u);
            writer.Write(1783636000);
            writer.Write(218793738);
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }
    }
}

internal sealed class ResizePaletteRecord : WmfRecordHandler2
{
    /// <summary>
    /// Throws ArgumentException naming this handler and the actual object type when the object is
    /// not a resize-palette record; otherwise it reads one 16-bit entry count.
    /// </summary>
    public override void Apply(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfResizePalette palette = obj as SelneNo.FileFormats.Wmf.Objects.WmfResizePalette;
        if (palette == null)
        {
            throw new System.ArgumentException(base.GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }
        palette.NumberOfEntries = reader.ReadUInt16();
    }

    /// <summary>
    /// Mirrors Apply: after the same type check it writes the count as one 16-bit word.
    /// </summary>
    public override void Serialize(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, BinaryStreamWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfResizePalette palette = obj as SelneNo.FileFormats.Wmf.Objects.WmfResizePalette;
        if (palette == null)
        {
            throw new System.ArgumentException(base.GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }
        writer.WriteWord(palette.NumberOfEntries);
    }
}

/// <summary>
/// With opt-in serialization, Json.NET serializes only members marked for it; this class adds none
/// and just reports a fixed form kind.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class FormDjvuChunk : DjvuFormNode
{
    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Form_Djvu;
    }
}
