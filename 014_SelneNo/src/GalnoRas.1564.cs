/*
 * Defines small internal types that each plug into a base class or interface of the library. They
 * cover a layer table, CAD records that register group-code columns when built, and a text
 * container that splits runs into word segments and writes them back to a text layer. They also
 * include a binary descriptor loader, a checksummed bounds header, pixel loaders, a 5-6-5 colour
 * histogram, a check that rejects negative lengths, and two enum-to-string converters. None of
 * these types calls another of them. The order rules that matter are inside each type:
 * PsdTextBlock needs a layer before Clear, and PlaneSurfaceEntity writes its parts in a fixed
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[Tag]
internal sealed class LayerTable : BoundaryLoop
{
    /// <summary>
    /// Set only through SetCount, which also sizes the names list; nothing here ties it to how many
    /// layers are stored.
    /// </summary>
    private int count;

    private List<ListOwnerBase> layers;

    private List<string> names;

    private int version;

    public LayerTable()
    {
        // Both lists are created here so SetCount, which touches the names list, works on a new
        // table.
        SetLayers(new List<ListOwnerBase>());
        SetNames(new List<string>());
    }

    [SpecialName]
    public List<ListOwnerBase> GetLayers()
    {
        return layers;
    }

    [SpecialName]
    public void SetLayers(List<ListOwnerBase> value)
    {
        layers = value;
    }

    [SpecialName]
    public List<string> GetNames()
    {
        return names;
    }

    [SpecialName]
    public void SetNames(List<string> value)
    {
        names = value;
    }

    [SpecialName]
    public int GetCount()
    {
        return count;
    }

    [SpecialName]
    public void SetCount(int value)
    {
        // The names list is fetched before count changes. Setting List.Capacity below the list's
        // current Count throws ArgumentOutOfRangeException, and count has already been assigned by
        // then. A null names list from SetNames(null) fails here too.
        List<string> nameList = GetNames();
        count = value;
        nameList.Capacity = value;
    }

    [SpecialName]
    public int GetVersion()
    {
        return version;
    }

    [SpecialName]
    public void SetVersion(int value)
    {
        version = value;
    }
}

[Tag]
internal class PlaneSurfaceEntity : MetadataBlock
{
    private ShortProperty topColor;

    private ShortProperty bottomColor;

    private ShortProperty baseColor;

    /// <summary>
    /// Builds one ShortProperty column per group code 70, 71 and 72 and registers each under a key,
    /// so the entity's field table holds all three colours from the start.
    /// </summary>
    public PlaneSurfaceEntity()
    {
        SetMode(DxfEntityType.PLANESURFACE);
        baseColor = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        topColor = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad071);
        bottomColor = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad072);
        AddEntry(StringDecoder.DecodeString(312961780), baseColor);
        AddEntry(StringDecoder.DecodeString(312963884), topColor);
        AddEntry(StringDecoder.DecodeString(312963884), bottomColor);
    }

    public ShortProperty GetTopColor()
    {
        return topColor;
    }

    public void SetTopColor(ShortProperty value)
    {
        topColor = value;
    }

    public ShortProperty GetBottomColor()
    {
        return bottomColor;
    }

    public void SetBottomColor(ShortProperty value)
    {
        bottomColor = value;
    }

    public ShortProperty GetBaseColor()
    {
        return baseColor;
    }

    public void SetBaseColor(ShortProperty value)
    {
        baseColor = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord12(this);
    }

    /// <summary>
    /// Order matters: the first field header, then the base colour, then the tags, then a second
    /// header followed by the top and bottom colours.
    /// </summary>
    internal void WriteProperties(DocumentWriter writer, StreamContainer stream)
    {
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961780), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, GetBaseColor());
        WriteTags(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963884), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, GetTopColor());
        writer.WriteOptional(stream, GetBottomColor());
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        // The common fields go first with an empty prefix and false flag, then this entity's own
        // properties, and the extended data last.
        SaveFields(writer, stream, string.Empty, false);
        WriteProperties(writer, stream);
        writer.WriteXdata(stream, XdataContainer);
    }
}

[Tag]
internal sealed class PathSection : EntityWithChildren
{
    private List<List<ValueDescriptorBase>> segmentGroups;

    /// <summary>
    /// Marks the object as BREAKDATA and registers three columns for group codes 70, 330 and 90,
    /// all under the same decoded name; the segment groups start as an empty list.
    /// </summary>
    public PathSection()
    {
        SetStyleRef(ObjectType.BREAKDATA);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject)this, StringDecoder.DecodeString(312962304));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, (DxfObject)this, StringDecoder.DecodeString(312962304));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312962304));
        segmentGroups = new List<List<ValueDescriptorBase>>();
    }

    public List<List<ValueDescriptorBase>> GetSegmentGroups()
    {
        return segmentGroups;
    }

    public void SetSegmentGroups(List<List<ValueDescriptorBase>> value)
    {
        segmentGroups = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord01(this);
    }
}

[Tag]
internal sealed class PsdTextBlock : ITreeNodes
{
    private readonly List<ITextRun> runs;

    private readonly TextLayer textLayer;

    /// <summary>
    /// With a null layer the block still works as an in-memory list of runs, but textLayer stays
    /// null and Clear throws.
    /// </summary>
    public PsdTextBlock(TextLayer layer)
    {
        if (layer != null)
        {
            textLayer = layer;
            // The layer's existing runs are split into segments once, here; later edits change
            // only this copy until Clear writes it back.
            runs = new List<ITextRun>((IEnumerable<ITextRun>)TextRunBuilder.SplitIntoSegments(textLayer.GetTextRuns()));
        }
        else
        {
            runs = new List<ITextRun>();
        }
    }

    /// <summary>
    /// Returns a fresh empty segment on every call; it is not taken from or added to the stored
    /// runs.
    /// </summary>
    public ITextRun GetCurrent()
    {
        return new PlainTextSegment();
    }

    /// <summary>
    /// A null style or paragraph is replaced by a default instance, and that one instance is shared
    /// by every run made. The runs are returned only, not added to this block. An empty texts array
    /// gives an empty result.
    /// </summary>
    public ITextRun[] CreateRuns(string[] texts, ITextStyle style, IParagraphFormat paragraph)
    {
        if (style == null)
        {
            style = new TextStyle4();
        }

        if (paragraph == null)
        {
            paragraph = new ParagraphProperties();
        }

        List<ITextRun> result = new List<ITextRun>();
        foreach (string text in texts)
        {
            ITextRun run = new PlainTextSegment(text, style, paragraph);
            result.Add(run);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Despite the name, this commits the stored runs to the layer: it adds the trailing terminator
    /// and pushes the segments into the layer's text runs. It then stores the text data, sets the
    /// joined inner text, rebuilds the layer cache without the flag and marks the layer changed.
    /// </summary>
    public void Clear()
    {
        if (textLayer == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312896209));
        }

        LicenseState state = ImageHelper.GetRootDependency((Image)textLayer);
        // The check is skipped only when the dependency state is None and the engine reports
        // Loaded. Otherwise it throws unless the state is Licensed or the layer's conversion flags
        // are Enabled.
        if (state != LicenseState.None || ResourceLoader.LoadEngine() != EngineHandle.Loaded)
        {
            if (state != LicenseState.Licensed && textLayer.GetConversionFlags() != ConversionFlags.Enabled)
            {
                throw new System.ComponentModel.LicenseException(typeof(LayerEventHandler), this, StringDecoder.DecodeString(312896240));
            }
        }

        EnsureTrailingBreak();
        ITextRun[] segments = runs.ToArray();
        TextRunBuilder.ApplySegments(textLayer.GetTextRuns(), segments);
        ((LayerEventHandler)textLayer.GetResourceProcessor()).StoreTextData(textLayer.GetTextRuns());
        textLayer.SetInnerText(TextRunBuilder.JoinSegmentText(segments));
        ((LayerEventHandler)textLayer.GetResourceProcessor()).CreateLayerCache(false);
        textLayer.WasChanged = true;
    }

    /// <summary>
    /// Gives an empty block one empty segment first, so there is always a last run. The terminator
    /// is appended to that run only if it is not already there, so repeated calls do not add it
    /// twice.
    /// </summary>
    private void EnsureTrailingBreak()
    {
        if (runs.Count == 0)
        {
            runs.Add(new PlainTextSegment());
        }

        ITextRun last = runs[runs.Count - 1];
        if (!last.Text.EndsWith(StringDecoder.DecodeString(312691213)))
        {
            last.Text += StringDecoder.DecodeString(312691213);
        }
    }

    /// <summary>
    /// Both properties work on a copy made with ToArray, so callers cannot change the stored list
    /// through them.
    /// </summary>
    public ITextRun[] Items
    {
        get
        {
            return runs.ToArray();
        }
    }

    public string Text
    {
        get
        {
            return TextRunBuilder.JoinSegmentText(runs.ToArray());
        }
    }

    public void Add(ITextRun run)
    {
        foreach (ITextRun segment in SplitIntoWords(run))
        {
            runs.Add(segment);
        }
    }

    /// <summary>
    /// Builds a word character by character and closes it as soon as a character trims to empty
    /// under the shared trim set, keeping that separator at the word's end. If the set holds a
    /// space, "ab cd" gives "ab " and "cd", while "ab " gives only "ab ".
    /// </summary>
    private List<ITextRun> SplitIntoWords(ITextRun run)
    {
        List<ITextRun> result = new List<ITextRun>();
        string word = string.Empty;
        for (int i = 0; i < run.Text.Length; i++)
        {
            string character = run.Text[i].ToString();
            word += character;
            if (character.Trim(TextLayoutHelper2.GetTrimChars()) == string.Empty)
            {
                result.Add(new PlainTextSegment(run, word));
                word = string.Empty;
            }
        }

        // Leftover characters become a last segment. An empty source text still yields one empty
        // segment, so Add and Insert never drop a run completely.
        if (!string.IsNullOrEmpty(word) || string.IsNullOrEmpty(run.Text))
        {
            result.Add(new PlainTextSegment(run, word));
        }

        return result;
    }

    public void Insert(ITextRun run, int index)
    {
        List<ITextRun> segments = SplitIntoWords(run);
        // Segment i goes to index + i, so the pieces keep their order. The index must lie between
        // 0 and the current count, or List.Insert throws.
        for (int count = segments.Count, i = 0; i < count; i++)
        {
            runs.Insert(index + i, segments[i]);
        }
    }

    public void RemoveAt(int index)
    {
        runs.RemoveAt(index);
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class ImageRecord3 : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;

    [JsonProperty]
    private BlockIndex image;

    [SpecialName]
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Sjbz;
    }

    /// <summary>
    /// Loads the image data on first access and caches it; later calls return the same object until
    /// SetImageData replaces it.
    /// </summary>
    public BlockIndex GetImageData()
    {
        if (image == null)
        {
            image = LoadImageData();
        }

        return image;
    }

    public void SetImageData(BlockIndex value)
    {
        // The comparison goes through GetImageData, so setting a value on a record that has not
        // loaded yet first triggers a load.
        if (!object.ReferenceEquals(GetImageData(), value))
        {
            image = value;
        }
    }

    /// <summary>
    /// Parsing only records where the body starts and skips GetLength() bytes, so the body is not
    /// read at this point.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader reader)
    {
        dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + GetLength());
    }
}

[Tag]
internal sealed class ImageLoader3 : PsdFormatHandler3
{
    private const int Signature = 1331839346;

    /// <summary>
    /// Accepts a stream only when its signature matches the constant that LoadImage also passes to
    /// ReadSection.
    /// </summary>
    public override bool IsValidStream(StreamContainer stream)
    {
        return PsdFormatHandler3.IsSignatureValid(stream, Signature);
    }

    /// <summary>
    /// Reads in a fixed order: the section and class id, the length, a byte-swapped Unicode name,
    /// and the item class id from a length-prefixed block. It then reads a big-endian item count
    /// and that many items, and builds a ClassStructure from them.
    /// </summary>
    public override KeyedStreamBlock LoadImage(StreamContainer stream)
    {
        ClassIdentifier classId = PsdFormatHandler3.ReadSection(stream, typeof(ClassStructure), Signature);
        int length = PsdFormatHandler3.ReadLengthValue(stream);
        string name = PsdIoHelpers.ReadSwappedUnicodeString(stream);
        ClassIdentifier itemClassId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        // A negative count is rejected before any allocation; a count of zero gives a structure
        // with an empty item array.
        if (count < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Invalid descriptor item count.");
        }

        List<KeyedStreamBlock> itemList = new List<KeyedStreamBlock>();
        for (int i = 0; i < count; i++)
        {
            KeyedStreamBlock item = FormatHandlerRegistry2.LoadImage(stream.Stream);
            // When the registry finds no handler for the next item, a big-endian 4-byte size is
            // read and the item becomes a keyed data block with a default class id.
            if (item == null)
            {
                int size = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
                item = new KeyedDataBlock(ClassIdentifier.CreateDefault(), size);
            }

            itemList.Add(item);
        }

        KeyedStreamBlock[] items = itemList.ToArray();
        ClassStructure result = new ClassStructure(length, classId, itemClassId, name, items);
        return result;
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PartialPixelLoader3 : IPartialArgb32PixelLoader
{
    [JsonProperty]
    private RasterImage image;

    public PartialPixelLoader3(RasterImage image)
    {
        this.image = image;
    }

    /// <summary>
    /// Each chunk is written straight back into the wrapped image at its rectangle; start and end
    /// are not used.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        image.SaveArgb32Pixels(pixelsRectangle, pixels);
    }
}

internal sealed class ValidatedDescriptor : NullAwareKindResolver
{
    [SpecialName]
    public override string GetTitle()
    {
        return StringDecoder.DecodeString(312702805);
    }

    [SpecialName]
    public override CssProperty GetPadding()
    {
        return CssProperty.PaddingTop;
    }

    [SpecialName]
    public override bool IsHidden()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Default;
    }

    /// <summary>
    /// The base class resolves the value first. Only unit or length values go on to the sign check,
    /// so a negative number throws a type error naming the value, while zero and all other kinds
    /// pass unchanged.
    /// </summary>
    public override ValueBase ResolveKind(Context2 context, ParseContext parseContext)
    {
        ValueBase value = base.ResolveKind(context, parseContext);
        UnsupportedDataReader reader = value as UnsupportedDataReader;
        if (reader != null)
        {
            if (reader is UnitValue || reader is LengthValue)
            {
                if (reader.GetFloatValue(reader.GetCode2()) < 0f)
                {
                    throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
                }
            }
        }

        return value;
    }
}

internal sealed class Histogram565 : IArgbPixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// Holds 65536 buckets, one for every possible 16-bit 5-6-5 code, and adds up counts across all
    /// chunks passed to Process.
    /// </summary>
    private readonly int[] histogram;

    public Histogram565()
    {
        histogram = new int[65536];
    }

    [SpecialName]
    public int[] ReadArgbRow()
    {
        // Returns a copy, so callers can read the counts without changing the running totals.
        return (int[])histogram.Clone();
    }

    public static int[] BuildHistogram(int[] pixels)
    {
        int[] result = new int[65536];
        foreach (int pixel in pixels)
        {
            // Pixels whose alpha byte is 0 are skipped, so fully transparent pixels are never
            // counted.
            if ((pixel >> 24 & 255) != 0)
            {
                int index = Pack565(pixel);
                result[index]++;
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the top 5, 6 and 5 bits of red, green and blue; alpha is ignored. For 0xFF8040: red
    /// 255&gt;&gt;3=31, green 128&gt;&gt;2=32 and blue 64&gt;&gt;3=8 give 31&lt;&lt;11 |
    /// 32&lt;&lt;5 | 8 = 64520.
    /// </summary>
    public static ushort Pack565(int color)
    {
        int red = color >> 16 & 255;
        int green = color >> 8 & 255;
        int blue = color & 255;
        return (ushort)((red >> 3) << 11 | (green >> 2) << 5 | (blue >> 3));
    }

    /// <summary>
    /// Widens each channel back to 8 bits by repeating its high bits in the freed low bits, so 31
    /// becomes 255 and 0 stays 0. Code 64520 returns 0xFF8242, and the result never has alpha bits
    /// set.
    /// </summary>
    public static int Unpack565(int color)
    {
        int red = (color >> 11) & 31;
        int green = (color >> 5) & 63;
        int blue = color & 31;
        red = (red << 3) | (red >> 2);
        green = (green << 2) | (green >> 4);
        blue = (blue << 3) | (blue >> 2);
        return (red << 16) | (green << 8) | blue;
    }

    /// <summary>
    /// Builds a histogram for this chunk alone and then adds it bucket by bucket, so chunks can
    /// come in any order.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        int[] partial = BuildHistogram(pixels);
        for (int i = 0; i < partial.Length; i++)
        {
            histogram[i] += partial[i];
        }
    }
}

internal sealed class BoundsHeader
{
    private uint key;

    private short handle;

    private short left;

    private short top;

    private short right;

    private short bottom;

    private short inch;

    private uint reserved;

    private short checksum;

    /// <summary>
    ///     读取标头。
    /// </summary>
    /// <param name="reader">读取器。</param>
    internal void Read(System.IO.BinaryReader reader)
    {
        // Reads 22 bytes in little-endian order through BinaryReader, then checks them at once; a
        // mismatch throws after the fields are already assigned.
        key = reader.ReadUInt32();
        handle = reader.ReadInt16();
        left = reader.ReadInt16();
        top = reader.ReadInt16();
        right = reader.ReadInt16();
        bottom = reader.ReadInt16();
        inch = reader.ReadInt16();
        reserved = reader.ReadUInt32();
        checksum = reader.ReadInt16();
        VerifyChecksum();
    }

    /// <summary>
    /// XORs every 16-bit word of the header, the low and high halves of each 32-bit field included,
    /// and compares the result with the stored checksum.
    /// </summary>
    private void VerifyChecksum()
    {
        short sum = 0;
        sum ^= (short)key;
        sum ^= (short)((key & 4294901760u) >> 16);
        sum ^= handle;
        sum ^= left;
        sum ^= top;
        sum ^= right;
        sum ^= bottom;
        sum ^= inch;
        sum ^= (short)reserved;
        sum ^= (short)((reserved & 4294901760u) >> 16);
        if (sum != checksum)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312832518));
        }
    }

    /// <summary>
    /// Needs strictly positive width and height; with left 10 and right 10 the width is 0, so this
    /// returns false. The short fields are subtracted as int, so the difference cannot overflow.
    /// </summary>
    internal bool HasArea()
    {
        return right - left > 0 && bottom - top > 0;
    }

    /// <summary>
    /// The rectangle always starts at 0,0 and keeps only the width and height, not the left and top
    /// offsets.
    /// </summary>
    internal System.Drawing.RectangleF GetBounds()
    {
        return new System.Drawing.RectangleF(0f, 0f, right - left, bottom - top);
    }

    /// <summary>
    /// Returns the value read into the inch field.
    /// </summary>
    internal int GetBitDepth()
    {
        return inch;
    }
}

internal sealed class OptionConverter : ValueConverter<OptionKind2>
{
    /// <summary>
    /// Maps each of the four options to a fixed decoded string; any other value throws
    /// ArgumentException.
    /// </summary>
    public override string Encode(OptionKind2 value)
    {
        switch (value)
        {
            case OptionKind2.SameAsRefRect:
                return StringDecoder.DecodeString(312695121);

            case OptionKind2.UnbindContour:
                return StringDecoder.DecodeString(312695138);

            case OptionKind2.FollowingGC:
                return StringDecoder.DecodeString(312695156);

            case OptionKind2.SameGroup:
                return StringDecoder.DecodeString(312695044);
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Lower-cases the input with the current culture and compares it with the same strings Encode
    /// returns. Unlike the usual Try pattern, no match throws ArgumentException instead of
    /// returning false, and null text fails at ToLower.
    /// </summary>
    public override bool TryParse(string text, out OptionKind2 value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            value = OptionKind2.SameAsRefRect;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695138))
        {
            value = OptionKind2.UnbindContour;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695156))
        {
            value = OptionKind2.FollowingGC;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695044))
        {
            value = OptionKind2.SameGroup;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}

internal sealed class ModeConverter : ValueConverter<ModeKind3>
{
    /// <summary>
    /// Maps the eight colour modes to decoded strings. Transparent uses the same string id as
    /// SameAsRefRect in OptionConverter, and any other value throws.
    /// </summary>
    public override string Encode(ModeKind3 value)
    {
        switch (value)
        {
            case ModeKind3.Transparent:
                return StringDecoder.DecodeString(312695121);

            case ModeKind3.Black:
                return StringDecoder.DecodeString(312697102);

            case ModeKind3.Red:
                return StringDecoder.DecodeString(312697118);

            case ModeKind3.Orange:
                return StringDecoder.DecodeString(312697129);

            case ModeKind3.Yellow:
                return StringDecoder.DecodeString(312697144);

            case ModeKind3.Green:
                return StringDecoder.DecodeString(312697024);

            case ModeKind3.Blue:
                return StringDecoder.DecodeString(312697044);

            case ModeKind3.Violet:
                return StringDecoder.DecodeString(312697060);
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Parses with the same strings Encode uses, after culture-sensitive lower-casing; unmatched
    /// text throws ArgumentException rather than returning false.
    /// </summary>
    public override bool TryParse(string text, out ModeKind3 value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            value = ModeKind3.Transparent;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697102))
        {
            value = ModeKind3.Black;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697118))
        {
            value = ModeKind3.Red;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697129))
        {
            value = ModeKind3.Orange;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697144))
        {
            value = ModeKind3.Yellow;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697024))
        {
            value = ModeKind3.Green;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697044))
        {
            value = ModeKind3.Blue;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697060))
        {
            value = ModeKind3.Violet;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
