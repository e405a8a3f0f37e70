/// <summary>
/// Collects tagged byte tables and serializes them into one big-endian container. Each table is
/// zlib-style compressed when that saves space, and gets a checksum and a directory entry. The
/// header is written last, because it depends on the final stream length. A table tagged "head"
/// also gets a checksum adjustment computed over all tables.
/// </summary>
internal sealed class ExtendedOptions : ExportOptions2
{
    /// <summary>
    /// Tables are written in this dictionary's enumeration order.
    /// </summary>
    private readonly FieldDictionary<byte[]> tables;
    public ExtendedOptions(int version) : this()
    {
        this.version = version;
    }
    private int version = 65536;
    public ExtendedOptions()
    {
        tables = new FieldDictionary<byte[]>(true);
    }
    public int Version
    {
        get { return version; }
        set { version = value; }
    }
    public void AddTable(string tag, byte[] data)
    {
        tables.Add(tag, data);
    }
    public byte[] ToArray()
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            WriteTo(stream);
            return stream.ToArray();
        }
    }
    /// <summary>
    /// Writing starts at the current stream position. The first 44 bytes are reserved for the
    /// header, followed by a 20-byte directory slot per table, and then the table data. The code
    /// jumps between directory and data positions so that entry and data for each table are written
    /// together.
    /// </summary>
    public void WriteTo(System.IO.Stream stream)
    {
        BigEndianWriter writer = new BigEndianWriter(stream);
        long start = stream.Position;
        stream.Position = start + 44L;
        long entryPosition = stream.Position;
        stream.Position = entryPosition + 20 * tables.Count;
        long dataPosition = stream.Position;
        foreach (System.Collections.Generic.KeyValuePair<string, byte[]> table in tables)
        {
            string tag = table.Key;
            byte[] data = table.Value;
            // The "head" bytes 8–11 are zeroed before the checksum is taken, and the caller's
            // array is modified in place.
            if (tag == "head")
            {
                data[8] = 0;
                data[9] = 0;
                data[10] = 0;
                data[11] = 0;
            }
            int checksum = CalculateChecksum(data);
            if (tag == "head")
            {
                // The adjustment bytes are stored in reverse order of BitConverter's output.
                byte[] adjustment = System.BitConverter.GetBytes(CalculateChecksumAdjustment(data));
                data[8] = adjustment[3];
                data[9] = adjustment[2];
                data[10] = adjustment[1];
                data[11] = adjustment[0];
            }
            byte[] compressed = ZipCompression.CompressBytes(data, (CompressionMode2)1);
            // If compressing does not make a table smaller, the raw bytes are stored instead, and
            // the entry then records equal compressed and original lengths.
            if (compressed.Length >= data.Length)
            {
                compressed = data;
            }
            stream.Position = entryPosition;
            WriteTableEntry(writer, tag, (int)dataPosition, compressed.Length, data.Length, checksum);
            entryPosition += 20L;
            stream.Position = dataPosition;
            writer.cfwh(compressed, 0, compressed.Length);
            Align(writer);
            dataPosition = stream.Position;
        }
        // The header is written last, because it includes the final stream length.
        stream.Position = start;
        WriteHeader(writer);
    }
    private static void Align(BigEndianWriter writer)
    {
        StreamUtils.SetPosition(writer.cfwh(), 4);
    }
    private static int CalculateChecksum(byte[] data)
    {
        // The length is rounded up to a multiple of 4 and zero-padded, so 5 bytes become 8.
        byte[] padded = new byte[(int)(data.Length + 3 & 4294967292L)];
        data.CopyTo(padded, 0);
        return RecordHeader3.ComputeChecksum(padded);
    }
    /// <summary>
    /// Rebuilds an archive with every table, using the zeroed head, then subtracts its checksum
    /// from a fixed constant modulo 2^32.
    /// </summary>
    private int CalculateChecksumAdjustment(byte[] head)
    {
        ResourceArchive archive = new ResourceArchive(version);
        foreach (System.Collections.Generic.KeyValuePair<string, byte[]> table in tables)
        {
            string tag = table.Key;
            byte[] data = table.Value;
            if (tag == "head")
            {
                data = head;
            }
            archive.AddTable(tag, data);
        }
        byte[] bytes = archive.__n30accd35f891896919b98e39();
        return (int)(2981146554L - RecordHeader3.ComputeChecksum(bytes) & 4294967295L);
    }
    private void WriteHeader(BigEndianWriter writer)
    {
        writer.cfwh(2001684038);
        writer.cfwh(version);
        writer.cfwh((int)writer.cfwh().Length);
        writer.cfwi(tables.Count);
        writer.cfwi(0);
        writer.cfwh(CalculateTotalSize());
        writer.cfwi(1);
        writer.cfwi(0);
        writer.cfwh(0);
        writer.cfwh(0);
        writer.cfwh(0);
        writer.cfwh(0);
        writer.cfwh(0);
    }
    private static void WriteTableEntry(BigEndianWriter writer, string tag, int offset, int compressedLength, int originalLength, int checksum)
    {
        for (int i = 0; i < tag.Length; i++)
        {
            writer.cfwh((byte)tag[i]);
        }
        writer.cfwh(offset);
        writer.cfwh(compressedLength);
        writer.cfwh(originalLength);
        writer.cfwh(checksum);
    }
    /// <summary>
    /// The size is 12 plus 16 per table plus each table's padded length, so tables of 5 and 8 bytes
    /// give 12+32+8+8=60.
    /// </summary>
    private int CalculateTotalSize()
    {
        int size = 12;
        size += 16 * tables.Count;
        foreach (System.Collections.Generic.KeyValuePair<string, byte[]> table in tables)
        {
            byte[] data = table.Value;
            size += (int)(data.Length + 3 & 4294967292L);
        }
        return size;
    }
}
