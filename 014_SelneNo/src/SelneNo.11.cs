/*
 * Gathers small helpers for format code: serializers, a six-byte time value, a PSD resource, two
 * EMF record handlers, an in-memory raster image and a TIFF exporter factory. The largest piece is
 * an adaptive binary arithmetic coder that writes into a caller-supplied byte buffer. Each context
 * slot points into a linked state table, and each coded bit moves its slot along a left or right
 * link. Renormalization emits bytes with carry propagation, and only 7 bits go into the byte that
 * follows a 0xFF. The coder needs this call order: SetStates with at least 19 slots,
 * InitializeContexts, StartDecoding, the bit calls, then FinishDecoding or FlushRemaining.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

internal class StringListHolder : SerializableBase
{
    [JsonProperty]
    protected List<string> Items = new List<string>();

    public StringListHolder()
    {
    }

    /// <summary>
    /// Returns the live backing list rather than a copy, so callers that add or remove items change
    /// what is serialized.
    /// </summary>
    public virtual IList<string> GetItems()
    {
        return Items;
    }
}

internal sealed class LinkedNode : RenderState
{
    public int Depth;

    public FrameHeader Owner;
}

internal sealed class FontSerializer : IBinarySerializer
{
    /// <summary>
    /// Writes a presence flag first; for a non-null font it then writes family, size, style and
    /// capitals mode, and ReadObject must read them back in exactly this order. A non-FontSpec
    /// value fails at the cast.
    /// </summary>
    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        FontSpec font = (FontSpec)value;
        writer.Write(font.FamilyName);
        writer.Write(font.SizePoints);
        writer.Write((int)font.Style);
        writer.Write((int)font.Capitals);
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        string familyName = reader.ReadString();
        float size = reader.ReadSingle();
        System.Drawing.FontStyle style = (System.Drawing.FontStyle)reader.ReadInt32();
        CapitalsMode capitals = (CapitalsMode)reader.ReadInt32();
        // The font is rebuilt through the registry's default instance rather than constructed
        // directly.
        return FontRegistry2.GetDefaultInstance().CreateFontWithOptions(familyName, size, style, capitals);
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TimeOfDay : ICloneable
{
    /// <summary>
    /// Has no initializer, so it is 0; with minutesOffset 2 and secondsOffset 4 the three ushorts
    /// fill bytes 0-5 of the array constructor's input.
    /// </summary>
    private readonly int hoursOffset;

    [JsonProperty]
    private ushort hours;

    [JsonProperty]
    private ushort minutes;

    [JsonProperty]
    private ushort seconds;

    private readonly int minutesOffset = 2;

    private readonly int secondsOffset = 4;

    [JsonConstructor]
    public TimeOfDay()
    {
    }

    /// <summary>
    /// Whole days fold into the hour count because TotalHours is truncated: 1 day 2:30:15 gives
    /// TotalHours 26.5..., so hours 26, minutes 30, seconds 15.
    /// </summary>
    public TimeOfDay(TimeSpan time)
    {
        SetHours((ushort)time.TotalHours);
        SetMinutes((ushort)time.Minutes);
        SetSeconds((ushort)time.Seconds);
    }

    public TimeOfDay(ushort hours, ushort minutes, ushort seconds)
    {
        SetHours(hours);
        SetMinutes(minutes);
        SetSeconds(seconds);
    }

    /// <summary>
    /// Expects exactly six bytes; BitConverter reads each ushort in the machine's byte order.
    /// </summary>
    public TimeOfDay(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312877901));
        }

        if (data.Length != 6)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312877888) + 6.ToString() + StringDecoder.DecodeString(312690100));
        }

        SetHours(BitConverter.ToUInt16(data, hoursOffset));
        SetMinutes(BitConverter.ToUInt16(data, minutesOffset));
        SetSeconds(BitConverter.ToUInt16(data, secondsOffset));
    }

    public ushort GetHours()
    {
        return hours;
    }

    public void SetHours(ushort value)
    {
        hours = value;
    }

    public ushort GetMinutes()
    {
        return minutes;
    }

    public void SetMinutes(ushort value)
    {
        minutes = value;
    }

    public ushort GetSeconds()
    {
        return seconds;
    }

    public void SetSeconds(ushort value)
    {
        seconds = value;
    }

    public static bool operator ==(TimeOfDay left, TimeOfDay right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            return false;
        }

        return left.IsEqualTo(right);
    }

    public static bool operator !=(TimeOfDay left, TimeOfDay right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is TimeOfDay))
        {
            return false;
        }

        return IsEqualTo((TimeOfDay)obj);
    }

    /// <summary>
    /// Compares all three fields; other must be non-null, which operator == and Equals check before
    /// calling here.
    /// </summary>
    public bool IsEqualTo(TimeOfDay other)
    {
        if (hours != other.hours || minutes != other.minutes)
        {
            return false;
        }

        return seconds == other.seconds;
    }

    /// <summary>
    /// Mixes the fields as ((391 + h) * 23 + m) * 23 + s; for 1:02:03 that is (392*23 + 2)*23 + 3 =
    /// 207417, so equal times hash equally.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 391;
        hash = (hash + hours.GetHashCode()) * 23;
        hash = (hash + minutes.GetHashCode()) * 23;
        return hash + seconds.GetHashCode();
    }

    public TimeOfDay Copy()
    {
        return new TimeOfDay(hours, minutes, seconds);
    }

    public byte[] ToBytes()
    {
        object[] values = new object[3];
        values[0] = hours;
        values[1] = minutes;
        values[2] = seconds;
        return BinaryPacker.PackToBytes(values);
    }

    public TimeSpan ToTimeSpan()
    {
        // TimeSpan accepts hours above 23, so 26:30:15 becomes one day, 2:30:15.
        return new TimeSpan(GetHours(), GetMinutes(), GetSeconds());
    }

    object ICloneable.Clone()
    {
        return Copy();
    }
}

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class AlphaNameOptions : PsdResource
{
    private string alphaNames;

    [JsonConstructor]
    public AlphaNameOptions()
    {
        // The resource id is fixed at construction, so every instance, including JSON-created
        // ones, carries 1045.
        SetId(1045);
    }

    public override int GetDataSize()
    {
        // Must agree with what WriteContent writes, since both measure the same AlphaNames string
        // through the matching helper pair.
        return PsdIoHelpers.GetUnicodeStringSize(AlphaNames);
    }

    public override int GetVersion()
    {
        return 5;
    }

    [JsonProperty]
    public string AlphaNames
    {
        get
        {
            return alphaNames;
        }

        set
        {
            alphaNames = value;
        }
    }

    protected override void WriteContent(StreamContainer stream)
    {
        PsdIoHelpers.WriteSwappedUnicodeString(stream, AlphaNames);
    }
}

internal sealed class ArithmeticDecoder2
{
    /// <summary>
    /// Entry i of the 94-entry state table uses element i / 2 here, so each value serves two
    /// adjacent states.
    /// </summary>
    private static readonly uint[] Probabilities =
    {
        22017, 13313, 6145, 2753, 1313, 545, 22017, 21505, 18433, 14337,
        12289, 9217, 7169, 5633, 22017, 21505, 20737, 18433, 14337, 13313,
        12289, 10241, 9217, 8705, 7169, 6145, 5633, 5121, 4609, 4353,
        2753, 2497, 2209, 1313, 1089, 673, 545, 321, 273, 133,
        73, 37, 21, 9, 5, 1, 22017
    };

    /// <summary>
    /// Successor state index taken by EncodeMps after a most-probable-symbol step, one entry per
    /// state.
    /// </summary>
    private static readonly int[] LeftLinks =
    {
        2, 3, 4, 5, 6, 7, 8, 9, 10, 11,
        76, 77, 14, 15, 16, 17, 18, 19, 20, 21,
        22, 23, 24, 25, 26, 27, 58, 59, 30, 31,
        32, 33, 34, 35, 36, 37, 38, 39, 40, 41,
        42, 43, 44, 45, 46, 47, 48, 49, 50, 51,
        52, 53, 54, 55, 56, 57, 58, 59, 60, 61,
        62, 63, 64, 65, 66, 67, 68, 69, 70, 71,
        72, 73, 74, 75, 76, 77, 78, 79, 80, 81,
        82, 83, 84, 85, 86, 87, 88, 89, 90, 91,
        90, 91, 92, 93
    };

    /// <summary>
    /// Successor state index taken by EncodeLps after a least-probable-symbol step, one entry per
    /// state.
    /// </summary>
    private static readonly int[] RightLinks =
    {
        3, 2, 12, 13, 18, 19, 24, 25, 58, 59,
        66, 67, 13, 12, 28, 29, 28, 29, 28, 29,
        34, 35, 36, 37, 40, 41, 42, 43, 29, 28,
        28, 29, 30, 31, 32, 33, 34, 35, 36, 37,
        38, 39, 38, 39, 40, 41, 42, 43, 44, 45,
        46, 47, 48, 49, 50, 51, 52, 53, 54, 55,
        56, 57, 58, 59, 60, 61, 62, 63, 64, 65,
        66, 67, 68, 69, 70, 71, 72, 73, 74, 75,
        76, 77, 78, 79, 80, 81, 82, 83, 84, 85,
        86, 87, 92, 93
    };

    /// <summary>
    /// Holds pending output bits; bit 27 is the carry that ByteOut tests, and bits are released
    /// from position 19 or 20 downward.
    /// </summary>
    private uint code;
    private uint interval;
    /// <summary>
    /// Counts shifts left before the next ByteOut; it is 8 normally and 7 after a 0xFF byte.
    /// </summary>
    private int bitCounter;
    private byte[] buffer;
    /// <summary>
    /// Index of the last byte written; buffer[0] acts as the byte before any output, so
    /// GetBytesWritten subtracts one.
    /// </summary>
    private int position;
    private TreeNode3[] states;
    private TreeNode3[] stateTable;
    private TreeNode3 currentState;

    public ArithmeticDecoder2()
    {
        InitializeStateTable();
    }

    public TreeNode3[] GetStates()
    {
        return states;
    }

    public void SetStates(TreeNode3[] value)
    {
        states = value;
    }

    public void InitializeStateTable()
    {
        stateTable = new TreeNode3[94];
        for (int i = 0; i < stateTable.Length; i++)
        {
            // Pairs share one probability and differ only in the second argument i % 2; for i = 93
            // this gives Probabilities[46] and 1.
            stateTable[i] = new TreeNode3(Probabilities[i / 2], (uint)(i % 2));
        }

        for (int i = 0; i < stateTable.Length; i++)
        {
            LinkState(i, LeftLinks[i], RightLinks[i]);
        }
    }

    public void ResetStates()
    {
        // Fills slots 0-18, so the array given to SetStates needs at least 19 entries.
        for (int i = 0; i < 19; i++)
        {
            states[i] = stateTable[0];
        }
    }

    /// <summary>
    /// Picks table entry baseIndex + 2 * state; InitializeContexts' SetStateEntry(18, 0, 46)
    /// selects stateTable[92].
    /// </summary>
    public void SetStateEntry(int index, int baseIndex, int state)
    {
        states[index] = stateTable[baseIndex + (state << 1)];
    }

    /// <summary>
    /// Starts with a 12-bit lead, or 13 when the byte before the output is already 0xFF.
    /// </summary>
    public void StartDecoding(byte[] data)
    {
        SetCurrentStateIndex(0);
        interval = 0x8000u;
        code = 0u;
        buffer = data;
        position = 0;
        bitCounter = 12;
        if (buffer[position] == 255)
        {
            bitCounter = 13;
        }
    }

    public void SetCurrentStateIndex(int index)
    {
        currentState = states[index];
    }

    /// <summary>
    /// Raw mode that bypasses the arithmetic coder: after ResetBitBuffer the first bit lands in bit
    /// 7, and every eighth bit completes a byte, which is stored at the next position.
    /// </summary>
    public void AppendBit(uint bit)
    {
        bitCounter--;
        code += bit << bitCounter;
        if (bitCounter == 0)
        {
            position++;
            byte value = (byte)code;
            buffer[position] = value;
            bitCounter = 8;
            if (value == 255)
            {
                bitCounter = 7;
            }

            code = 0u;
        }
    }

    /// <summary>
    /// If the bit equals the state's stored value it takes the MPS path, otherwise the LPS path;
    /// index names the context slot that receives the successor state.
    /// </summary>
    public void DecodeBit(int value, int index)
    {
        if (currentState.GetWeight() == value)
        {
            EncodeMps(index);
            return;
        }

        EncodeLps(index);
    }

    public void DecodeSymbols()
    {
        SetCurrentStateIndex(18);
        // Codes the bits 1, 0, 1, 0 in context 18, each step using the state the previous step
        // left behind.
        for (int i = 1; i < 5; i++)
        {
            DecodeBit(i % 2, 18);
        }
    }

    /// <summary>
    /// Fills the low code bits with ones and drops 0x8000 if that would reach code + interval, then
    /// pushes out two bytes. Position advances past a final non-0xFF byte so GetBytesWritten
    /// includes it.
    /// </summary>
    public void FinishDecoding()
    {
        SetBits();
        code <<= bitCounter;
        ByteOut();
        code <<= bitCounter;
        ByteOut();
        if (buffer[position] != 255)
        {
            position++;
        }
    }

    public void ResetBitBuffer()
    {
        code = 0u;
        bitCounter = 8;
    }

    /// <summary>
    /// Restarts the coder over the same buffer one byte earlier; the 13-bit lead after 0xFF mirrors
    /// StartDecoding.
    /// </summary>
    public void RewindStream()
    {
        SetCurrentStateIndex(0);
        interval = 0x8000u;
        code = 0u;
        bitCounter = 12;
        position--;
        if (buffer[position] == 255)
        {
            bitCounter = 13;
        }
    }

    public static uint GetBytesWritten(ArithmeticDecoder2 coder)
    {
        return (uint)(coder.position - 1);
    }

    public void InitializeContexts()
    {
        ResetStates();
        SetStateEntry(18, 0, 46);
        SetStateEntry(17, 0, 3);
        SetStateEntry(0, 0, 4);
    }

    public void FlushRemaining()
    {
        // Shifts out the remaining 12 - bitCounter bits; each ByteOut resets bitCounter to 7 or 8,
        // which is subtracted until nothing is left.
        int remaining = 11 - bitCounter + 1;
        while (remaining > 0)
        {
            code <<= bitCounter;
            bitCounter = 0;
            ByteOut();
            remaining -= bitCounter;
        }

        if (buffer[position] != 255)
        {
            ByteOut();
        }
    }

    private void SetBits()
    {
        uint limit = code + interval;
        code |= 0xFFFFu;
        if (code >= limit)
        {
            code -= 0x8000u;
        }
    }

    private void LinkState(int index, int left, int right)
    {
        stateTable[index].SetLeft(stateTable[left]);
        stateTable[index].SetRight(stateTable[right]);
    }

    private void EncodeLps(int index)
    {
        uint probability = currentState.GetKey();
        interval -= probability;
        // Conditional exchange: if the remainder is smaller than the LPS share, the LPS keeps the
        // remainder and the code moves past the share. With interval 0x8000 and 22017 the interval
        // becomes 10751, then two shifts renormalize it.
        if (interval < probability)
        {
            code += probability;
        }
        else
        {
            interval = probability;
        }

        currentState = currentState.GetRight();
        states[index] = currentState;
        Renormalize();
    }

    private void EncodeMps(int index)
    {
        uint probability = currentState.GetKey();
        interval -= probability;
        // While bit 15 of the interval stays set no renormalization is needed, so the state is not
        // updated.
        if ((interval & 0x8000u) == 0u)
        {
            // Exchange case: with interval 0x8000 and probability 22017 the remainder 10751 is
            // smaller, so the interval becomes 22017 and one shift renormalizes.
            if (interval < probability)
            {
                interval = probability;
            }
            else
            {
                code += probability;
            }

            currentState = currentState.GetLeft();
            states[index] = currentState;
            Renormalize();
            return;
        }

        code += probability;
    }

    private void Renormalize()
    {
        do
        {
            // Doubles interval and code together until bit 15 of the interval is set again,
            // emitting a byte each time the bit count runs out.
            interval <<= 1;
            code <<= 1;
            bitCounter--;
            if (bitCounter == 0)
            {
                ByteOut();
            }
        }
        while ((interval & 0x8000u) == 0u);
    }

    private void ByteOut()
    {
        // After a 0xFF only 7 bits are taken (from bit 20), so a carry can never reach a byte that
        // is already 0xFF.
        if (buffer[position] == 255)
        {
            position++;
            buffer[position] = (byte)(code >> 20);
            code &= 0xFFFFFu;
            bitCounter = 7;
            return;
        }

        // No carry pending: emit 8 bits from bit 19 and keep the lower 19 bits.
        if ((code & 0x8000000u) == 0u)
        {
            position++;
            buffer[position] = (byte)(code >> 19);
            code &= 0x7FFFFu;
            bitCounter = 8;
            return;
        }

        // Carry pending: add it to the previous byte; if that byte becomes 0xFF the carry bit is
        // cleared and the next byte gets only 7 bits.
        buffer[position]++;
        if (buffer[position] == 255)
        {
            code &= 0x7FFFFFFu;
            position++;
            buffer[position] = (byte)(code >> 20);
            code &= 0xFFFFFu;
            bitCounter = 7;
            return;
        }

        position++;
        // The carry bit lies above the 8 bits kept by the byte cast, so it is dropped here.
        buffer[position] = (byte)(code >> 19);
        code &= 0x7FFFFu;
        bitCounter = 8;
    }
}

internal sealed class SetBkColorRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // Replaces the generic record with a typed one, so the caller's reference now holds the
        // parsed color.
        EmfSetBkColor setBkColor = new EmfSetBkColor(record);
        setBkColor.Argb32Color = ColorIO.ReadColor(reader);
        record = setBkColor;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // Expects the EmfSetBkColor instance that ReadRecord produced.
        EmfSetBkColor setBkColor = record as EmfSetBkColor;
        ColorIO.WriteColor(writer, setBkColor.Argb32Color);
    }
}

internal sealed class RestoreDcRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The saved-DC value is read as a 32-bit signed integer and written back the same way.
        EmfRestoreDc restoreDc = new EmfRestoreDc(record);
        restoreDc.SavedDc = reader.ReadInt32();
        record = restoreDc;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfRestoreDc restoreDc = record as EmfRestoreDc;
        writer.Write(restoreDc.SavedDc);
    }
}

[Tag]
internal sealed class PaletteProvider : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateBlockWriter(IColorPalette palette)
    {
        // The palette is ignored; each call returns a new Grayscale16Decoder.
        return new Grayscale16Decoder();
    }
}

internal class MemoryCachedImage : RasterCachedImage
{
    private int width;
    private int height;

    internal MemoryCachedImage(int width, int height, BufferPool2 bufferPool = null, int[] pixels = null, LoadOptions loadOptions = null)
    {
        this.width = width;
        this.height = height;
        // With no pool given, a root pool created with 0 is used, and the pixel source is built
        // from that pool.
        SetBufferPool(bufferPool ?? BufferPool2.CreateRoot(0));
        object ventureLicense = loadOptions?.VentureLicense;
        SetLicenseData(ventureLicense);
        ArgbRasterSource source;
        // Supplied pixels seed the source; otherwise the source is created from the size alone.
        if (pixels != null)
        {
            source = new ArgbRasterSource(width, height, GetBufferPool(), pixels);
        }
        else
        {
            source = new ArgbRasterSource(width, height, GetBufferPool());
        }

        SetDataLoader(source, default(Size?));
    }

    public override int Width
    {
        get
        {
            return width;
        }
    }

    public override int Height
    {
        get
        {
            return height;
        }
    }

    /// <summary>
    /// Fixed at 32 to match the ARGB pixel source.
    /// </summary>
    public override int BitsPerPixel
    {
        get
        {
            return 32;
        }
    }

    public override void CacheData()
    {
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        // Keeps Width and Height in step when the base class resizes the image.
        width = newWidth;
        height = newHeight;
    }

    protected override void SaveData(Stream stream)
    {
        throw new NotImplementedException(StringDecoder.DecodeString(312609828));
    }
}

internal static class TiffExporterFactory
{
    public static ImageConverterBase CreateTiffExporter(TiffOptions options, RasterImage image, Rectangle bounds)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312878306));
        }

        // This default exporter is kept unless the file standard is Baseline and the resolver
        // returns one of the four formats below.
        ImageConverterBase exporter = new TiffDefaultExporter(image, options, bounds);
        if (options.FileStandard == TiffFileStandards.Baseline)
        {
            switch (TiffPixelFormatResolver.ResolveTiffFormat(options))
            {
                case TiffExportFormat.TagBuilder:
                    exporter = new TiffTagBuilder(image, options, bounds);
                    break;
                case TiffExportFormat.BitsPerSample:
                    exporter = new TiffBitsPerSampleHandler(image, options, bounds);
                    break;
                case TiffExportFormat.ColorTags:
                    exporter = new ColorTagsWriter(image, options, bounds);
                    break;
                case TiffExportFormat.Extended:
                    exporter = new TiffExtendedExporter(image, options, bounds);
                    break;
            }
        }

        return exporter;
    }
}
