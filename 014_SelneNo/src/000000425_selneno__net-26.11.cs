/*
 * Reads, holds and writes several kinds of records: fixed field layouts for binary tables, a
 * container of child boxes keyed by type, a style value that may not be negative, run-length
 * packed image rows, and an image description saved as JSON. FrameState and FileHeader2 read their
 * fields in a fixed order and write them back at matching positions. MetaBox reads its children
 * until its byte size is used up. RleEncoder keeps a partly encoded row between Encode calls and
 * hands full buffers to two processors. ImageInfo2 only stores values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;
using Newtonsoft.Json;

/// <summary>
/// Holds one record's fields, with defaults for a record created in memory. WriteBody fills them
/// from a stream and SerializeAndChecksum writes them in the same order, so a field added to one
/// must be added to the other at the same position.
/// </summary>
sealed class FrameState : ResourceSerializer
{
    private float scale;
    private ushort mode;
    private float opacity;
    private uint revision;
    private uint seed;
    /// <summary>
    /// Held as 32 bits but read and written as 16 bits, so a value set above 65535 keeps only its
    /// low 16 bits in the output.
    /// </summary>
    private uint capacity;
    private DateTime created;
    private DateTime modified;
    private short left;
    private short top;
    private short right;
    private short bottom;
    private ushort density;
    private ushort depth;
    private short gain;
    private short bias;
    private short offset;
    /// <summary>
    /// Set to 8 on every SerializeAndChecksum call, whichever path that call takes.
    /// </summary>
    internal long headerSize;
    internal FrameState(ElementContext context, FontFile5 file)
        : base(context, file)
    {
        scale = 1.0F;
        mode = 0;
        opacity = 0.0F;
        revision = 0;
        seed = 1594834165;
        capacity = 2048;
        created = DateTime.Now;
        modified = DateTime.Now;
        left = 0;
        top = 0;
        // Right and bottom start at the capacity default, so a new record has 0 for left and top
        // and 2048 for right and bottom.
        right = (short)capacity;
        bottom = (short)capacity;
        density = 0;
        depth = 6;
        gain = 0;
        bias = 1;
        offset = 0;
    }

    public static string GetLabel()
    {
        return StringDecoder.DecodeString(312653279);
    }

    public float GetScale()
    {
        return scale;
    }

    public ushort GetMode()
    {
        return mode;
    }

    internal void SetMode(ushort value)
    {
        mode = value;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(float value)
    {
        opacity = value;
    }

    public uint GetRevision()
    {
        return revision;
    }

    public uint GetSeed()
    {
        return seed;
    }

    public uint GetCapacity()
    {
        return capacity;
    }

    internal void SetCapacity(uint value)
    {
        capacity = value;
    }

    public DateTime GetCreated()
    {
        return created;
    }

    public DateTime GetModified()
    {
        return modified;
    }

    public short GetLeft()
    {
        return left;
    }

    internal void SetLeft(short value)
    {
        left = value;
    }

    public short GetTop()
    {
        return top;
    }

    internal void SetTop(short value)
    {
        top = value;
    }

    public short GetRight()
    {
        return right;
    }

    internal void SetRight(short value)
    {
        right = value;
    }

    public short GetBottom()
    {
        return bottom;
    }

    internal void SetBottom(short value)
    {
        bottom = value;
    }

    public ushort GetDensity()
    {
        return density;
    }

    internal void SetDensity(ushort value)
    {
        density = value;
    }

    public ushort GetDepth()
    {
        return depth;
    }

    public short GetGain()
    {
        return gain;
    }

    internal void SetGain(short value)
    {
        gain = value;
    }

    public short GetBias()
    {
        return bias;
    }

    internal void SetBias(short value)
    {
        bias = value;
    }

    public short GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// Fills the fields from reader. It skips the first GetByteCount() bytes, reads seventeen
    /// values in a fixed order, and then lets the base class read its own part, so the base part
    /// follows these fields in the stream.
    /// </summary>
    internal override void WriteBody(BinaryStreamReader reader)
    {
        reader.Seek(GetByteCount());
        scale = reader.ReadFixed();
        opacity = reader.ReadFixed();
        revision = reader.ReadUInt32();
        seed = reader.ReadUInt32();
        mode = reader.ReadUInt16();
        // Only 16 bits are read here, which matches the (ushort) cast when the record is written.
        capacity = reader.ReadUInt16();
        created = reader.ReadMacDateTime(true);
        modified = reader.ReadMacDateTime(true);
        left = reader.ReadShort();
        top = reader.ReadShort();
        right = reader.ReadShort();
        bottom = reader.ReadShort();
        density = reader.ReadUInt16();
        depth = reader.ReadUInt16();
        gain = reader.ReadInt16();
        bias = reader.ReadInt16();
        offset = reader.ReadInt16();

        base.WriteBody(reader);
    }

    /// <summary>
    /// Writes the fields itself only for a new record whose scale is still exactly 1.0F. Any other
    /// record, including a new one whose scale was changed, goes to the base serializer.
    /// </summary>
    internal override void SerializeAndChecksum(out byte[] data, out uint checksum, out uint size)
    {
        headerSize = 8;
        if (IsNew())
        {
            if (scale == 1.0F)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, true))
                    {
                        writer.WriteFixedFloat(scale);
                        writer.WriteFixedFloat(opacity);
                        writer.WriteFixed32(revision);
                        writer.WriteFixed32(seed);
                        writer.WriteUInt16(mode);
                        writer.WriteUInt16((ushort)capacity);
                        writer.WriteMacDate(created);
                        writer.WriteMacDate(modified);
                        writer.WriteShort(left);
                        writer.WriteShort(top);
                        writer.WriteShort(right);
                        writer.WriteShort(bottom);
                        writer.WriteUInt16(density);
                        writer.WriteUInt16(depth);
                        writer.WriteInt16(gain);
                        writer.WriteInt16(bias);
                        writer.WriteInt16(offset);
                        // PadAndFinish fills all three outputs. Returning here keeps the base call
                        // below from replacing data, checksum and size.
                        PadAndFinish(writer, stream, out data, out checksum, out size);
                        return;
                    }
                }
            }
        }

        base.SerializeAndChecksum(out data, out checksum, out size);
    }
}
/// <summary>
/// Collects a container's child boxes by type. Each typed getter looks up one type and casts it.
/// </summary>
sealed class MetaBox : FlaggedRecord
{
    public Dictionary<BoxType, Box> Items;
    private List<Box> boxes;
    /// <summary>
    /// The handler box is read from the reader's current position and stored under hdlr before any
    /// other child. This happens without checking its type, so it must come first.
    /// </summary>
    public MetaBox(BitStreamReader reader, ulong size, ulong start)
        : base(reader, BoxType.meta, size)
    {
        Items = new Dictionary<BoxType, Box>();
        Items.Add(BoxType.hdlr, new TagRecord(reader));
        // start is a bit position but size counts bytes, hence size * 8. For example, start 800
        // and size 40 stop reading at bit 1120.
        while (reader.BitPosition() < start + size * 8)
        {
            Box item = Box.Read(reader);
            // Dictionary.Add throws on a repeated key, so a second child of one type, or a second
            // handler, makes construction fail.
            Items.Add(item.BoxType, item);
        }

        // The list is a copy of Items.Values in the dictionary's order, so boxes added to Items
        // afterwards do not appear in it.
        SetBoxes(new List<Box>(Items.Values));
    }

    /// <summary>
    /// These getters return null both when the type is absent and when the stored box is another
    /// class, because of the as cast.
    /// </summary>
    public TagRecord GetHandler()
    {
        TagRecord result = FindBox(BoxType.hdlr) as TagRecord;
        return result;
    }

    public ObjectRecord3 GetPrimaryItem()
    {
        ObjectRecord3 result = FindBox(BoxType.pitm) as ObjectRecord3;
        return result;
    }

    public EntryTable GetItemLocation()
    {
        EntryTable result = FindBox(BoxType.iloc) as EntryTable;
        return result;
    }

    public ItemInfoBox GetItemInfo()
    {
        ItemInfoBox result = FindBox(BoxType.iinf) as ItemInfoBox;
        return result;
    }

    public ItemPropertiesBox GetItemProperties()
    {
        ItemPropertiesBox result = FindBox(BoxType.iprp) as ItemPropertiesBox;
        return result;
    }

    public ItemArrayRecord GetItemReferences()
    {
        ItemArrayRecord result = FindBox(BoxType.iref) as ItemArrayRecord;
        return result;
    }

    public BinaryStreamObject GetItemData()
    {
        BinaryStreamObject result = FindBox(BoxType.idat) as BinaryStreamObject;
        return result;
    }

    public string GetDisplayName()
    {
        return string.Format("{0}", this.BoxType);
    }

    public List<Box> GetBoxes()
    {
        return boxes;
    }

    public void SetBoxes(List<Box> value)
    {
        boxes = value;
    }

    private Box FindBox(BoxType type)
    {
        if (!Items.ContainsKey(type))
            return null;
        return Items[type];
    }
}
/// <summary>
/// The table has 256 entries, so any byte is a valid index for GetEntry. Entries read 0 until a
/// derived class fills lookupTable.
/// </summary>
abstract class LookupTableBase
{
    protected ushort[] lookupTable;
    public LookupTableBase()
    {
        lookupTable = new ushort[256];
    }

    public ushort GetEntry(byte index)
    {
        return lookupTable[index];
    }
}
/// <summary>
/// Parses a table of exactly 36 big-endian bytes. It starts with a 32-bit version that must be
/// 65536, followed by sixteen 16-bit values, four of which are read and dropped.
/// </summary>
sealed class FileHeader2 : FontTable
{
    public int Version;
    public short Planes;
    public short Columns;
    public short Layers;
    public short Channels;
    public short Stride;
    public ushort Format;
    private short index;
    private short count;
    private ushort tag;
    private short code;
    private short extent;
    private short weight;
    public FileHeader2(byte[] data)
        : base(FourCcCodes.ValidTag04, data)
    {
        BigEndianReader reader = new BigEndianReader(data);
        Version = reader.ReadInt32();
        if (Version != 65536)
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312651978), Version, 65536));
        index = reader.ReadInt16();
        count = reader.ReadInt16();
        Planes = reader.ReadInt16();
        tag = reader.ReadUInt16();
        code = reader.ReadInt16();
        extent = reader.ReadInt16();
        weight = reader.ReadInt16();
        Columns = reader.ReadInt16();
        Layers = reader.ReadInt16();
        Channels = reader.ReadInt16();
        // These are bytes 24 to 31. Their values are not kept and no setter writes them.
        for (int i = 0; i < 4; i++)
        {
            reader.ReadInt16();
        }

        Stride = reader.ReadInt16();
        Format = reader.ReadUInt16();
        // Data with bytes left over after Format, which ends at offset 36, is rejected here.
        if (data.Length != reader.GetPosition())
            throw new InvalidOperationException(StringDecoder.DecodeString(312651909));
    }

    public short GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Each setter patches the table bytes at the offset the constructor read that field from
    /// (index 4, count 6, tag 10, code 12, extent 14, weight 16) and then updates the cached field.
    /// Public fields such as Planes have no such setter, so assigning them changes only this
    /// object.
    /// </summary>
    public void SetIndex(short value)
    {
        SetInt16At(4, value);
        index = value;
    }

    public short GetCount()
    {
        return count;
    }

    public void SetCount(short value)
    {
        SetInt16At(6, value);
        count = value;
    }

    public ushort GetTag()
    {
        return tag;
    }

    public void SetTag(ushort value)
    {
        SetUInt16At(10, value);
        tag = value;
    }

    public short GetCode()
    {
        return code;
    }

    public void SetCode(short value)
    {
        SetInt16At(12, value);
        code = value;
    }

    public short GetExtent()
    {
        return extent;
    }

    public void SetExtent(short value)
    {
        SetInt16At(14, value);
        extent = value;
    }

    public short GetWeight()
    {
        return weight;
    }

    public void SetWeight(short value)
    {
        SetInt16At(16, value);
        weight = value;
    }
}
/// <summary>
/// A required style property. Both its default and its single registered keyword map to the shared
/// None value.
/// </summary>
sealed class MaxHeightConstraint : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;
    static MaxHeightConstraint()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
    }

    public override string GetKind()
    {
        return StringDecoder.DecodeString(312698067);
    }

    public override CssProperty GetPlacement()
    {
        return CssProperty.MaxHeight;
    }

    public override bool IsOptional()
    {
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.None;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }

    /// <summary>
    /// The base reader parses first. A result is then checked only if it is a unit or length value,
    /// and it throws a type error when that value is below zero. Zero passes, and results of any
    /// other kind are returned unchanged.
    /// </summary>
    public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
    {
        ValueBase result = base.ReadValue(context, parseContext);
        UnsupportedDataReader value = result as UnsupportedDataReader;
        if (value != null && (value is UnitValue || value is LengthValue))
        {
            if (value.GetFloatValue(value.GetCode2()) < 0f)
                throw ErrorFactory.CreateTypeError(value.ToDisplayString());
        }

        return result;
    }
}
/// <summary>
/// Packs rows of rowLength bytes into packets: a literal packet is a header n-1 followed by n
/// bytes, and a repeat packet is a header -(n-1) followed by one value, with n up to 128. Packets
/// collect in output, and each finished row's packed size goes into lengthBuffer as a big-endian
/// entry.
/// </summary>
sealed class RleEncoder
{
    private readonly byte[] output;
    private readonly byte[] lengthBuffer;
    private readonly int lengthBufferSize;
    private readonly int rowsPerFlush;
    private readonly IBufferProcessor lengthProcessor;
    private readonly IBufferProcessor dataProcessor;
    private readonly int rowLength;
    private readonly int lengthEntrySize;
    private readonly bool useInt32Lengths;
    private int outputPosition;
    /// <summary>
    /// previous and hasPrevious persist between Encode calls while a row is unfinished. The first
    /// byte of a call is therefore compared with the last byte of the previous call.
    /// </summary>
    private byte previous;
    private int repeatCount;
    private bool hasPrevious;
    private bool segmentStarted;
    private RunState state;
    private int rowPosition;
    private int rowCounter;
    private int segmentStart;
    /// <summary>
    /// Bytes emitted for the current row, headers included. This is the value written to the length
    /// table when the row completes.
    /// </summary>
    private int rowEncodedLength;
    private int lengthPosition;
    /// <summary>
    /// Rows still expected. When it reaches 0, the partly filled length buffer is handed on even
    /// though it is not full.
    /// </summary>
    private int remainingRows;
    /// <summary>
    /// Position in output of the latest packet header in this row, or -1 after a row ends or output
    /// is flushed. The Write methods extend that packet where they can instead of starting a new
    /// one.
    /// </summary>
    private int lastHeaderIndex;

    public IBufferProcessor GetRunProcessor()
    {
        return dataProcessor;
    }

    public IBufferProcessor GetOutProcessor()
    {
        return lengthProcessor;
    }

    public static int DoubleProduct(int value, int factor)
    {
        return value * 2 * factor;
    }

    /// <summary>
    /// end is exclusive: start must lie inside data and end may equal data.Length, and an empty
    /// range throws. Input is processed in pieces that never cross a row boundary, and the
    /// interrupt monitor is checked once per piece.
    /// </summary>
    public void Encode(byte[] data, int start, int end)
    {
        if (data == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312531585));
        if (end - start <= 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312531604), StringDecoder.DecodeString(312531627));
        if (start >= data.Length || start < 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312531465), StringDecoder.DecodeString(312531484));
        if (end > data.Length)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312531511), StringDecoder.DecodeString(312532426));

        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        // Counts this call's input bytes not yet emitted. It decides whether the tail at the end
        // of the call still has to be written.
        int remaining = end - start;
        while (end - start > 0)
        {
            if (monitor != null && monitor.IsInterrupted)
                throw new OperationInterruptedException(StringDecoder.DecodeString(312532393));

            if (!segmentStarted)
            {
                segmentStart = start;
                segmentStarted = true;
            }

            // The first byte of a row only sets previous, so comparison starts with the second
            // byte.
            if (!hasPrevious)
            {
                previous = data[start++];
                hasPrevious = true;
                rowPosition++;
            }

            int count = Math.Min(end - start, rowLength - rowPosition);
            for (int i = 0; i < count; i++)
            {
                byte current = data[start++];
                if (previous == current)
                {
                    repeatCount++;
                    // Three equal bytes in a row start a run. For a row beginning A B B B C: at
                    // the third B start is 4, so the literal written is indices 0 to 1 (A B) and
                    // the run begins at index 2. When C arrives, the run is written with count 5 -
                    // 2 - 1 = 2.
                    if (repeatCount >= 2)
                    {
                        if (state == RunState.Literal)
                        {
                            int written = WriteLiteral(data, segmentStart, start - 3);
                            rowEncodedLength += written;
                            remaining -= start - segmentStart - 2;
                            segmentStart = start - 2;
                        }

                        state = RunState.Repeat;
                    }
                }
                else
                {
                    repeatCount = 0;
                    if (state == RunState.Repeat)
                    {
                        int written = WriteRun(data[start - 2], start - segmentStart - 1);
                        rowEncodedLength += written;
                        remaining -= start - segmentStart - 1;
                        segmentStart = start - 1;
                        state = RunState.None;
                    }
                    else
                    {
                        state = RunState.Literal;
                    }
                }

                previous = current;
            }

            rowPosition += count;
            // An open segment is closed at the row's end and also when this call's input runs out,
            // so no segment is carried into the next call. Only previous and the row position
            // carry over.
            if (rowPosition == rowLength || start == end && remaining > 0)
            {
                int written;
                if (state == RunState.None || state == RunState.Literal)
                    written = WriteLiteral(data, segmentStart, start - 1);
                else
                    written = WriteRun(data[start - 1], start - segmentStart);

                state = RunState.None;
                remaining -= start - segmentStart;
                rowEncodedLength += written;
                segmentStarted = false;
                // Only a completed row resets run detection and records its length. A row cut
                // short by the end of input continues on the next call.
                if (rowPosition == rowLength)
                {
                    repeatCount = 0;
                    lastHeaderIndex = -1;
                    hasPrevious = false;
                    rowPosition = 0;
                    // Each length entry takes 4 or 2 bytes. In the 2-byte form, a row length above
                    // 32767 is cast to short.
                    if (useInt32Lengths)
                        ByteOrderConverter.WriteInt32BigEndian(rowEncodedLength, lengthBuffer, lengthPosition);
                    else
                        ByteOrderConverter.WriteInt16BigEndian((short)rowEncodedLength, lengthBuffer, lengthPosition);

                    lengthPosition += lengthEntrySize;
                    remainingRows--;
                    rowEncodedLength = 0;
                    if (lengthPosition == lengthBufferSize || remainingRows == 0)
                    {
                        lengthProcessor.ProcessBuffer(lengthBuffer, lengthPosition);
                        lengthPosition = 0;
                    }

                    rowCounter++;
                    // Output is handed on after every rowsPerFlush completed rows, as well as
                    // whenever a Write method runs out of room.
                    if (rowCounter == rowsPerFlush)
                    {
                        rowCounter = 0;
                        dataProcessor.ProcessBuffer(output, outputPosition);
                        outputPosition = 0;
                    }
                }
            }
        }
    }

    private int WriteRun(byte value, int count)
    {
        // The run is folded into this row's last header when the byte after that header equals the
        // value, up to 128 repeats in all. Only the leftover count gets new pairs.
        if (lastHeaderIndex >= 0 && output[lastHeaderIndex + 1] == value)
        {
            // A run header stores -(n-1), whose complement is n-2, so previousCount is the run
            // length minus 2 and the cap of 126 means 128 repeats. A literal header of 0 to 127
            // complements to 128 or more and is never merged. Example: a 5-byte run (header 0xFC,
            // complement 3) plus 4 more gives merged 7, header 0xF8 (-8) for a 9-byte run, and
            // count drops to 0.
            byte previousCount = (byte)~output[lastHeaderIndex];
            if (previousCount < 126)
            {
                int merged = Math.Min(previousCount + count, 126);
                count -= merged - previousCount;
                output[lastHeaderIndex] = (byte)~merged;
            }
        }

        // Two bytes for every 128 repeats, rounded up: 300 repeats need 6 bytes, for runs of 128,
        // 128 and 44. A count fully merged above leaves 0, and nothing new is written.
        int needed = (count + 127) / 128 * 2;
        int written = 0;
        int available = Math.Min(output.Length - outputPosition, needed);
        while (count > 0)
        {
            int pairs = available / 2;
            for (int i = 0; i < pairs; i++)
            {
                int runLength = Math.Min(128, count);
                lastHeaderIndex = outputPosition;
                output[outputPosition++] = (byte)(-(runLength - 1));
                output[outputPosition++] = value;
                count -= runLength;
            }

            int bytes = pairs * 2;
            written += bytes;
            // If output fills before the run is done, the buffer is handed on. lastHeaderIndex is
            // cleared because its packet has left the buffer, and the loop continues with the
            // bytes still needed.
            if (count > 0)
            {
                needed -= bytes;
                dataProcessor.ProcessBuffer(output, outputPosition);
                outputPosition = 0;
                lastHeaderIndex = -1;
                available = Math.Min(output.Length, needed);
            }
        }

        // Counts only new bytes, not repeats added to an existing header, so rowEncodedLength
        // matches what was emitted.
        return written;
    }

    private int WriteLiteral(byte[] data, int start, int end)
    {
        int written = 0;
        // end is inclusive here, so start equal to end copies one byte.
        int count = end - start + 1;
        // As unsigned bytes, literal headers are 0 to 127 and run headers 128 or more, so this
        // extends only an open literal packet that still has room. Example: header 5 (6 bytes) and
        // 4 new bytes give merged 9 and growth 4, leaving count 0.
        if (lastHeaderIndex >= 0 && output[lastHeaderIndex] < 127)
        {
            byte header = output[lastHeaderIndex];
            int free = output.Length - outputPosition;
            byte merged = (byte)Math.Min(header + count, 127);
            int growth = merged - header;
            // Without room to grow in place, everything before the open packet is handed on. The
            // packet itself, its header plus header+1 bytes, is then moved to the front of output
            // so it can keep growing.
            if (free < growth)
            {
                dataProcessor.ProcessBuffer(output, lastHeaderIndex);
                for (int i = 0; i <= header + 1; i++)
                    output[i] = output[lastHeaderIndex + i];

                outputPosition = header + 2;
                lastHeaderIndex = 0;
            }

            for (int i = 0; i < growth; i++)
                output[outputPosition++] = data[start++];

            written += growth;
            output[lastHeaderIndex] = merged;
            count = end - start + 1;
        }

        while (count > 0)
        {
            int chunk = Math.Min(128, count);
            // A new packet needs chunk + 1 bytes. If they don't fit, the whole buffer is handed on
            // and the same chunk is retried on the empty buffer.
            if (chunk + 1 <= output.Length - outputPosition)
            {
                lastHeaderIndex = outputPosition;
                output[outputPosition++] = (byte)(chunk - 1);
                for (int i = 0; i < chunk; i++)
                    output[outputPosition++] = data[start++];

                count -= chunk;
                written += chunk + 1;
            }
            else
            {
                dataProcessor.ProcessBuffer(output, outputPosition);
                outputPosition = 0;
                lastHeaderIndex = -1;
            }
        }

        return written;
    }
}
/// <summary>
/// With opt-in serialization, only fields marked [JsonProperty] are saved. Since none of them gives
/// a name, Json.NET uses the private field names (width, bps, phint and so on) as keys, so renaming
/// a field changes the JSON. The accessors store and return values without checks.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
sealed class ImageInfo2
{
    [JsonProperty]
    private int width;
    [JsonProperty]
    private int height;
    [JsonProperty]
    private int bps;
    [JsonProperty]
    private int comp;
    [JsonProperty]
    private int phint;
    [JsonProperty]
    private int offset;
    [JsonProperty]
    private int flip;
    [JsonProperty]
    private int samples;
    [JsonProperty]
    private int bytes;
    [JsonProperty]
    private int tileWidth;
    [JsonProperty]
    private int tileLength;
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

    public int GetBitsPerSample()
    {
        return bps;
    }

    public void SetBitsPerSample(int value)
    {
        bps = value;
    }

    public int GetComponents()
    {
        return comp;
    }

    public void SetComponents(int value)
    {
        comp = value;
    }

    public int GetPhotometric()
    {
        return phint;
    }

    public void SetPhotometric(int value)
    {
        phint = value;
    }

    public int GetStripOffset()
    {
        return offset;
    }

    public void SetStripOffset(int value)
    {
        offset = value;
    }

    public int GetFlip()
    {
        return flip;
    }

    public void SetFlip(int value)
    {
        flip = value;
    }

    public int GetSamples()
    {
        return samples;
    }

    public void SetSamples(int value)
    {
        samples = value;
    }

    public int GetBytes()
    {
        return bytes;
    }

    public void SetBytes(int value)
    {
        bytes = value;
    }

    public int GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(int value)
    {
        tileWidth = value;
    }

    public int GetTileLength()
    {
        return tileLength;
    }

    public void SetTileLength(int value)
    {
        tileLength = value;
    }
}
