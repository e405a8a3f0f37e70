/*
 * Holds several independent pieces of a document-reading library. A font-size value resolver keeps
 * a static registry of ten keyword values, defaults to Medium and rejects negative lengths. Two
 * WMF record handlers read and write palette-entry and map-mode records in the same field order in
 * both directions, and a PSD handler parses a two-byte big-endian transparency index. A detector
 * rewinds a stream and probes for ASCII and then binary DXF headers. A CMYK color-mode layer keeps
 * four mix channels in sync with its mixer resource and remaps every pixel through them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using Newtonsoft.Json;

internal sealed class StandardValueResolver : TypeNameReader
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance; GetKnownTypes hands out
    /// this same registry rather than a copy.
    /// </summary>
    private static Registry<ValueBase> knownValues;

    static StandardValueResolver()
    {
        knownValues = new Registry<ValueBase>();
        knownValues.Add(StringDecoder.DecodeString(312694644), ValueCatalog.StandardProperties.XxSmall);
        knownValues.Add(StringDecoder.DecodeString(312694535), ValueCatalog.StandardProperties.XSmall);
        knownValues.Add(StringDecoder.DecodeString(312694553), ValueCatalog.StandardProperties.Small);
        knownValues.Add(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.Medium);
        knownValues.Add(StringDecoder.DecodeString(312694590), ValueCatalog.StandardProperties.Large);
        knownValues.Add(StringDecoder.DecodeString(312694578), ValueCatalog.StandardProperties.XLarge);
        knownValues.Add(StringDecoder.DecodeString(312694468), ValueCatalog.StandardProperties.XxLarge);
        knownValues.Add(StringDecoder.DecodeString(312694487), ValueCatalog.StandardProperties.XxxLarge);
        knownValues.Add(StringDecoder.DecodeString(312699744), ValueCatalog.StandardProperties.Larger);
        knownValues.Add(StringDecoder.DecodeString(312699758), ValueCatalog.StandardProperties.Smaller);
    }

    public override string GetKeyName()
    {
        return StringDecoder.DecodeString(312699953);
    }

    public override CssProperty GetValueKind()
    {
        return CssProperty.FontSize;
    }

    public override bool IsCacheable()
    {
        return true;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Medium;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownValues;
    }

    /// <summary>
    /// Starts from the base resolution. When the table marks the index hidden, it swaps the result
    /// for Zero if its code is 2 or 3. On that path the resolved value must be a LineStyleBase, or
    /// the cast throws.
    /// </summary>
    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase parent, int index)
    {
        ValueBase resolved = base.ResolveValue(container, context, name, table, parent, index);
        if (table.IsHidden(index))
        {
            LineStyleBase style = (LineStyleBase)resolved;
            if (style.GetCode2() == 2 || style.GetCode2() == 3)
            {
                return ValueCatalog.StandardProperties.Zero;
            }
        }
        return resolved;
    }

    /// <summary>
    /// Maps Initial to the default (Medium) before any other check, so Initial never reaches the
    /// sign test. Values that are not UnsupportedDataReader pass through unchanged.
    /// </summary>
    public override ValueBase ReadValue(Context2 source, ParseContext context)
    {
        ValueBase value = base.ReadValue(source, context);
        if (value == ValueCatalog.StandardProperties.Initial)
        {
            return GetDefaultValue();
        }
        UnsupportedDataReader reader = value as UnsupportedDataReader;
        if (reader == null)
        {
            return value;
        }
        // Only unit and length values are sign-checked, each read in its own unit code. A reading
        // of -2 throws a type error built from the display string; zero passes.
        if (reader is UnitValue || reader is LengthValue)
        {
            if (reader.GetFloatValue(reader.GetCode2()) < 0f)
            {
                throw ErrorFactory.CreateTypeError(reader.ToDisplayString());
            }
        }
        return value;
    }
}

/// <summary>
/// The private fields carry JsonProperty so Newtonsoft.Json serializes them even though they are
/// not public.
/// </summary>
internal sealed class OptionFlags
{
    [JsonProperty]
    private bool enabled;

    [JsonProperty]
    private bool visible;

    [JsonProperty]
    private IContentDecoder mode;

    public OptionFlags(bool enabled, bool visible, IContentDecoder mode)
    {
        this.enabled = enabled;
        this.visible = visible;
        this.mode = mode;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public IContentDecoder GetMode()
    {
        return mode;
    }

    public void SetMode(IContentDecoder value)
    {
        mode = value;
    }
}

internal sealed class ExtensionFilter : NamespacedNameBase
{
    /// <summary>
    /// Builds the label as fixed text, description, fixed text, category, fixed text, joined in
    /// that order.
    /// </summary>
    public override string GetLabel()
    {
        string[] parts = new string[5];
        parts[0] = StringDecoder.DecodeString(312676437);
        parts[1] = GetDescription();
        parts[2] = StringDecoder.DecodeString(312677323);
        parts[3] = GetCategory();
        parts[4] = StringDecoder.DecodeString(312676450);
        return string.Concat(parts);
    }

    /// <summary>
    /// Each early exit returns false: no qualified name in the store, a null or empty category, or
    /// an empty resolved name. Only then does it test whether the name ends with the category. The
    /// single-argument EndsWith compares using the current culture.
    /// </summary>
    public override bool IsMatch(IDocumentStore store, string name)
    {
        if (!HasQualifiedName(store))
        {
            return false;
        }
        if (string.IsNullOrEmpty(GetCategory()))
        {
            return false;
        }
        string qualifiedName = ResolveQualifiedName(store);
        if (qualifiedName.Length == 0)
        {
            return false;
        }
        return qualifiedName.EndsWith(GetCategory());
    }
}

[Tag]
internal sealed class PayloadReader2 : ChannelInfoBase
{
    public int RecordType()
    {
        return 1047;
    }

    /// <summary>
    /// The payload must be exactly two bytes or a PsdContextException carrying the empty record is
    /// thrown. Bytes {0x00, 0x05} read big-endian give an index of 5.
    /// </summary>
    public PsdResource ParsePayload(byte[] data)
    {
        TransparencyIndexRecord record = new TransparencyIndexRecord();
        if (data.Length != 2)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312872652), record);
        }
        record.SetTransparencyIndex(ByteOrderConverter.ReadInt16BigEndian(data, 0));
        return record;
    }
}

internal sealed class SetPaletteRecordHandler : WmfRecordHandler2
{
    /// <summary>
    /// Field order is start index (16-bit), entry count (16-bit), then that many 32-bit ARGB
    /// entries, so the count limits a record to 0..65535 entries.
    /// </summary>
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        WmfSetPalentries palette = obj as WmfSetPalentries;
        if (!(obj is WmfSetPalentries))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        palette.Start = reader.ReadUInt16();
        int count = reader.ReadUInt16();
        palette.LogPalette.PaletteArgb32Entries = reader.ReadInt32Array(count);
    }

    /// <summary>
    /// Writes the same three fields in the read order. The count is taken from the array length, so
    /// Start and the array are the only state to set. A null array is rejected before anything
    /// reaches the writer.
    /// </summary>
    public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfSetPalentries palette = obj as WmfSetPalentries;
        if (palette == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }
        if (palette.LogPalette.PaletteArgb32Entries == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312921369));
        }
        writer.WriteWord(palette.Start);
        writer.WriteWord(palette.LogPalette.PaletteArgb32Entries.Length);
        writer.WriteDwordArray(palette.LogPalette.PaletteArgb32Entries);
    }
}

internal sealed class SetMapModeRecordHandler : WmfRecordHandler2
{
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        WmfSetMapMode setMapMode = obj as WmfSetMapMode;
        if (!(obj is WmfSetMapMode))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        // A stored mode of 0 is read as 1. Writing emits the stored value, so a zero read from a
        // file is written back as 1.
        short mode = reader.ReadInt16();
        int mapMode = mode != 0 ? mode : 1;
        setMapMode.MapMode = (WmfMapMode)mapMode;
    }

    public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        WmfSetMapMode setMapMode = obj as WmfSetMapMode;
        if (setMapMode == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }
        writer.WriteShort((short)setMapMode.MapMode);
    }
}

internal sealed class CmykPixelWriter : IBlockDecoder
{
    /// <summary>
    /// Converts the whole pixel array on each call, then writes count 16-bit big-endian samples for
    /// one channel from offset, using 2 * count bytes of buffer from bufferOffset. Channel 0 takes
    /// bits 16-23, 1 takes bits 8-15, 2 takes bits 0-7 and 3 takes bits 24-31. Any other channel
    /// writes nothing. The offsets are local copies, so the caller's values do not move.
    /// </summary>
    public void DecodeBlock(int channel, int[] pixels, int offset, int count, byte[] buffer, int bufferOffset, int length)
    {
        int[] converted = SelneNo.CmykColorHelper.ToPsdCmykIcc(pixels);
        if (channel == 0)
        {
            for (int i = 0; i < count; i++)
            {
                int pixel = converted[offset++];
                // Multiplying by 257 stretches 0..255 onto 0..65535: 128 gives 32896 and 255 gives
                // 65535. The product is already whole, so adding 0.5 and truncating leaves it
                // unchanged. The unchecked cast turns 65535 into -1, which keeps the 0xFFFF bit
                // pattern that gets written.
                ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(257d * ((pixel >> 16) & 255) + 0.5)), buffer, bufferOffset);
                bufferOffset += 2;
            }
            return;
        }
        if (channel == 1)
        {
            for (int i = 0; i < count; i++)
            {
                int pixel = converted[offset++];
                ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(257d * ((pixel >> 8) & 255) + 0.5)), buffer, bufferOffset);
                bufferOffset += 2;
            }
            return;
        }
        if (channel == 2)
        {
            for (int i = 0; i < count; i++)
            {
                int pixel = converted[offset++];
                ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(257d * (pixel & 255) + 0.5)), buffer, bufferOffset);
                bufferOffset += 2;
            }
            return;
        }
        if (channel == 3)
        {
            for (int i = 0; i < count; i++)
            {
                int pixel = converted[offset++];
                ByteOrderConverter.WriteInt16BigEndian(unchecked((short)(int)(257d * ((pixel >> 24) & 255) + 0.5)), buffer, bufferOffset);
                bufferOffset += 2;
            }
        }
    }
}

[Tag]
internal sealed class ColorSwatchSet : EntityWithChildren
{
    private ShortProperty background;
    private BoolProperty border;
    private DoubleProperty shadow;
    private IntProperty foreground;
    private ShortProperty highlight;
    private ShortProperty text;
    private ShortProperty link;
    private BoolProperty hover;
    private BoolProperty active;
    private IntProperty disabled;
    private IntProperty focusSlot;
    private IntProperty accent;

    /// <summary>
    /// Each column comes from the factory by group code and is cast to its field's type, so the
    /// factory must return a matching property type or construction throws. Accent is created and
    /// registered with this entity in one call. The other eleven are added one by one under the
    /// same decoded key, in this order rather than creation order.
    /// </summary>
    public ColorSwatchSet()
    {
        focusSlot = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        active = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad290);
        background = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad063);
        shadow = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
        hover = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad291);
        foreground = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad091);
        disabled = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad092);
        border = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad292);
        link = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        highlight = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad071);
        text = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad280);
        accent = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad421, this, StringDecoder.DecodeString(312964294));
        AddEntry(StringDecoder.DecodeString(312964294), background);
        AddEntry(StringDecoder.DecodeString(312964294), border);
        AddEntry(StringDecoder.DecodeString(312964294), shadow);
        AddEntry(StringDecoder.DecodeString(312964294), foreground);
        AddEntry(StringDecoder.DecodeString(312964294), highlight);
        AddEntry(StringDecoder.DecodeString(312964294), text);
        AddEntry(StringDecoder.DecodeString(312964294), link);
        AddEntry(StringDecoder.DecodeString(312964294), hover);
        AddEntry(StringDecoder.DecodeString(312964294), active);
        AddEntry(StringDecoder.DecodeString(312964294), disabled);
        AddEntry(StringDecoder.DecodeString(312964294), focusSlot);
        SetStyleRef(ObjectType.SUN);
    }

    public IntProperty GetAccent()
    {
        return accent;
    }

    /// <summary>
    /// The setters only replace the field; they make no new AddEntry call.
    /// </summary>
    public void SetAccent(IntProperty value)
    {
        accent = value;
    }

    public ShortProperty GetBackground()
    {
        return background;
    }

    public void SetBackground(ShortProperty value)
    {
        background = value;
    }

    public BoolProperty GetBorder()
    {
        return border;
    }

    public void SetBorder(BoolProperty value)
    {
        border = value;
    }

    public DoubleProperty GetShadow()
    {
        return shadow;
    }

    public void SetShadow(DoubleProperty value)
    {
        shadow = value;
    }

    public IntProperty GetForeground()
    {
        return foreground;
    }

    public void SetForeground(IntProperty value)
    {
        foreground = value;
    }

    public ShortProperty GetHighlight()
    {
        return highlight;
    }

    public void SetHighlight(ShortProperty value)
    {
        highlight = value;
    }

    public ShortProperty GetText()
    {
        return text;
    }

    public void SetText(ShortProperty value)
    {
        text = value;
    }

    public ShortProperty GetLink()
    {
        return link;
    }

    public void SetLink(ShortProperty value)
    {
        link = value;
    }

    public BoolProperty GetHover()
    {
        return hover;
    }

    public void SetHover(BoolProperty value)
    {
        hover = value;
    }

    public BoolProperty GetActive()
    {
        return active;
    }

    public void SetActive(BoolProperty value)
    {
        active = value;
    }

    public IntProperty GetDisabled()
    {
        return disabled;
    }

    public void SetDisabled(IntProperty value)
    {
        disabled = value;
    }

    public IntProperty GetFocus()
    {
        return focusSlot;
    }

    public void SetFocus(IntProperty value)
    {
        focusSlot = value;
    }
}

[Tag]
internal sealed class ColorSetFactory : IBuilderProvider
{
    /// <summary>
    /// Returns a new ParameterGroup on every call, so callers never share a builder.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new ParameterGroup();
    }
}

[Tag]
internal static class ImageTypeDetector
{
    /// <summary>
    /// Rewinds before each attempt because the ASCII probe consumes the stream. A version found in
    /// ASCII form is returned as is. Otherwise the binary form is tried, and null means neither
    /// matched. The stream is left wherever the last probe stopped.
    /// </summary>
    public static string DetectFormat(Stream stream, SurfaceState state)
    {
        stream.Seek(0L, SeekOrigin.Begin);
        string version = ReadVersion(stream, DxfFileFormat.Ascii, state);
        if (version == null)
        {
            stream.Seek(0L, SeekOrigin.Begin);
            version = ReadVersion(stream, DxfFileFormat.Binary, state);
        }
        return version;
    }

    /// <summary>
    /// Reads from the current position without rewinding, so callers usually seek to the start
    /// first; the stream is left advanced. Formats other than ASCII and binary throw.
    /// </summary>
    public static bool CanReadFormat(DxfFileFormat format, Stream stream)
    {
        if (format == DxfFileFormat.Ascii)
        {
            return IsAsciiFormat(stream);
        }
        if (format == DxfFileFormat.Binary)
        {
            return IsBinaryFormat(stream);
        }
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312960362), StringDecoder.DecodeString(312960353));
    }

    /// <summary>
    /// Scans records from the current position until the terminator value or the end of the stream.
    /// After a marker value it checks only the next record against the ENTITIES section name. A
    /// non-matching record after the marker is consumed, and the loop then reads the one after it.
    /// A stream that ends right after the marker gives false.
    /// </summary>
    public static bool IsEntityDocument(Stream stream, SurfaceState state)
    {
        IPaintSource reader = new TextRecordReader(stream, state);
        CadAttribute attribute = reader.GetSecondColor();
        while (attribute != null && attribute.Value != StringDecoder.DecodeString(312691608))
        {
            if (attribute.Value == StringDecoder.DecodeString(312960263))
            {
                attribute = reader.GetSecondColor();
                if (attribute == null)
                {
                    return false;
                }
                if (string.Equals(DwgSection.ENTITIES.ToString(), attribute.Value))
                {
                    return true;
                }
            }
            attribute = reader.GetSecondColor();
        }
        return false;
    }

    /// <summary>
    /// Looks for the key record and returns the value of the record right after it. If that
    /// following record exists but has a null value, scanning continues from the next record. The
    /// loop ends, returning null, once the reader yields null.
    /// </summary>
    private static string ReadVersion(Stream stream, DxfFileFormat format, SurfaceState state)
    {
        IPaintSource reader = ReaderFactory.CreateReader(stream, format, state);
        reader.Reset();
        string version = null;
        CadAttribute attribute = null;
        do
        {
            attribute = reader.GetSecondColor();
            if (attribute != null && attribute.Value != null && attribute.Value == StringDecoder.DecodeString(312960281))
            {
                attribute = reader.GetSecondColor();
                if (attribute != null && attribute.Value != null)
                {
                    version = attribute.Value;
                    break;
                }
            }
        } while (attribute != null);
        return version;
    }

    /// <summary>
    /// Matches only when one Read call fills all 255 bytes and the ASCII text contains the key.
    /// Shorter files, short reads and any exception all give false.
    /// </summary>
    private static bool IsAsciiFormat(Stream stream)
    {
        bool result = false;
        byte[] buffer = new byte[255];
        try
        {
            if (stream.Read(buffer, 0, 255) == 255 && Encoding.ASCII.GetString(buffer).Contains(StringDecoder.DecodeString(312960281)))
            {
                result = true;
            }
        }
        catch (Exception)
        {
        }
        return result;
    }

    /// <summary>
    /// Needs 22 bytes from one Read call. The first 18 must equal the expected ASCII signature and
    /// the last four must hold the fixed byte values checked below; any exception counts as no
    /// match.
    /// </summary>
    private static bool IsBinaryFormat(Stream stream)
    {
        bool result = false;
        byte[] buffer = new byte[22];
        try
        {
            if (stream.Read(buffer, 0, 22) == 22)
            {
                result = Encoding.ASCII.GetString(buffer, 0, 18).Equals(StringDecoder.DecodeString(312960296))
                    && buffer[18] == 13 && buffer[19] == 10 && buffer[20] == 26 && buffer[21] == 0;
            }
        }
        catch (Exception)
        {
        }
        return result;
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class CmykColorSpace : PsdColorModeLayer
{
    /// <summary>
    /// Keyed by ChannelId 0..3. ProcessPixels indexes both this map and its mix array by position,
    /// and treats position 3 as the black input to the RGB conversion.
    /// </summary>
    [JsonProperty]
    private Dictionary<ChannelId, CmykColor> channels;

    internal CmykColorSpace(PsdHeader header, ResourceBase[] resources) : base(header, resources)
    {
        InitializeChannels();
    }

    public CmykColor GetCyanChannel()
    {
        return channels[ChannelId.Cyan];
    }

    public CmykColor GetMagentaChannel()
    {
        return channels[ChannelId.Magenta];
    }

    public CmykColor GetYellowChannel()
    {
        return channels[ChannelId.Yellow];
    }

    public CmykColor GetBlackChannel()
    {
        return channels[ChannelId.Black];
    }

    /// <summary>
    /// Accepts indexes 0 to 3 only; anything else throws before the dictionary lookup.
    /// </summary>
    public override ShortValueStore CreatePixelReader(int channelIndex)
    {
        if (channelIndex >= 4 || channelIndex < 0)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312972754));
        }
        return channels[(ChannelId)channelIndex];
    }

    /// <summary>
    /// Stores the bounds and saves the original ARGB pixels before rewriting them, so the saved
    /// copy is the unmixed input. Each pixel is split into RGB and converted to CMYK percentages.
    /// Every channel then mixes those percentages, and the result is written back into the same
    /// array that is returned.
    /// </summary>
    internal override Pair<int[], SelneNo.Rectangle> ProcessPixels(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point topLeft, SelneNo.Point bottomRight)
    {
        SetRight(bottomRight.X);
        SetLeft(topLeft.X);
        SetTop(topLeft.Y);
        SetBottom(bottomRight.Y);
        SaveArgb32Pixels(rectangle, pixels);
        for (int i = 0; i < pixels.Length; i++)
        {
            byte red, green, blue, alpha;
            ColorConverter.IntToArgb(pixels[i], out red, out green, out blue, out alpha);
            double cyan, magenta, yellow, black;
            ColorConverter.RgbToCmykPercent(red, green, blue, out cyan, out magenta, out yellow, out black);
            double[] mixed = new double[4];
            for (int n = 0; n < channels.Count; n++)
            {
                CmykColor channel = channels[(ChannelId)n];
                // Coefficients and Constant are percentages, so the 0.01 factor rescales the sum.
                // A channel with Cyan 100, others 0 and Constant 0, given cyan 40, yields 0.01 *
                // 4000 = 40. Results are clamped to 0..100.
                double value = 0.01 * (channel.Constant * 100 + channel.Cyan * cyan + channel.Magenta * magenta + channel.Yellow * yellow + channel.Black * black);
                mixed[n] = Math.Min(100d, Math.Max(0d, value));
            }
            // When the resource is ready, only the black mix is used and the pixel becomes opaque
            // gray. Black 25 gives (0.75) * 255 = 191.25, which Convert.ToByte rounds to 191.
            // Otherwise all four mixes go back to RGB and the source alpha is kept.
            if (IsResourceReady())
            {
                byte gray = Convert.ToByte((1d - mixed[3] / 100d) * 255d);
                pixels[i] = ColorConverter.PackArgb(gray, gray, gray, 255);
            }
            else
            {
                ColorConverter.CmykToRgbPercent(mixed[0], mixed[1], mixed[2], mixed[3], out red, out green, out blue);
                pixels[i] = ColorConverter.PackArgb(red, green, blue, alpha);
            }
        }
        return new Pair<int[], SelneNo.Rectangle>(pixels, rectangle);
    }

    /// <summary>
    /// Seeds each of the four channels from the mixer resource slot with the same index. Each
    /// channel subscribes to its change event so edits flow back into the resource.
    /// </summary>
    private void InitializeChannels()
    {
        channels = new Dictionary<ChannelId, CmykColor>();
        int index = 0;
        while (index < 4)
        {
            ChannelId id = (ChannelId)index;
            CmykColor channel = new CmykColor(MixrResource.GetChannelData(index));
            channels.Add(id, channel);
            channel.AddChangedHandler(new EventHandler<ShortValueEventArgs>(OnChannelChanged));
            index++;
        }
    }

    /// <summary>
    /// Copies the changed channel's data into its resource slot. When the resource is ready, the
    /// same data is also pushed into every other channel and slot, keeping all four identical.
    /// </summary>
    private void OnChannelChanged(object sender, EventArgs e)
    {
        byte[] data = null;
        foreach (KeyValuePair<ChannelId, CmykColor> entry in channels)
        {
            if (entry.Value != sender)
            {
                continue;
            }
            data = channels[entry.Key].GetData();
            MixrResource.SetChannelData((int)entry.Key, data);
            break;
        }
        if (IsResourceReady())
        {
            foreach (KeyValuePair<ChannelId, CmykColor> entry in channels)
            {
                if (entry.Value != sender)
                {
                    entry.Value.SetData(data);
                    MixrResource.SetChannelData((int)entry.Key, data);
                }
            }
        }
    }
}
