using System.IO;
using System.Linq;



/// <summary>
/// Writes tables as an OpenType-style font file: a header, a 16-byte directory record per table,
/// then the table data.
/// </summary>
internal sealed class ResourceArchive : ExportOptions2
{
    private readonly FieldDictionary<byte[]> tables;

    public ResourceArchive(int version)
        : this()
    {
        this.version = version;
    }

    private int version = 65536;

    public ResourceArchive()
    {
        tables = new FieldDictionary<byte[]>(true);
    }

    /// <summary>
    /// Gets or sets the version written to the header
    /// </summary>
    public int Version
    {
        get
        {
            return version;
        }
        set
        {
            version = value;
        }
    }

    /// <summary>
    /// Appends a table to the archive using specified tag and binary data
    /// </summary>
    /// <param name="tag">Table tag</param>
    /// <param name="data">Binary data</param>
    public void AddTable(string tag, byte[] data)
    {
        // Each tag is added to the dictionary, so the tags determine the number and order of
        // directory records.
        tables.Add(tag, data);
    }

    /// <summary>
    /// Returns buffer that stores the written archive.
    /// </summary>
    public byte[] ToByteArray()
    {
        byte[] result;
        using (MemoryStream ms = new MemoryStream())
        { this.WriteTo(ms); result = ms.ToArray(); }
        return result;
    }

    /// <summary>
    /// Writes current tables to a stream
    /// </summary>
    /// <param name="output">Output stream</param>
    public void WriteTo(Stream output)
    {
        BigEndianWriter bw = new BigEndianWriter(output);

        OpenTypeHeader header = new OpenTypeHeader();
        header.SetVersion(version);
        // The count is cast to ushort, so more than 65535 tables would be written as a wrong
        // count.
        header.SetNumTables((ushort)tables.Count);
        header.Write(bw);

        // offset of the first table data
        uint offsetTo = (uint)(output.Position + 16 * tables.Count);

        long offsetFrom = output.Position;
        foreach (var fileData in tables)
        {
            output.Position = offsetFrom;
            byte[] data = fileData.Value;

            // store table record structure
            new RecordHeader3()
            {
                Tag = fileData.Key,
                Checksum = (uint)data.Length,
                Length = offsetTo,
                Version = RecordHeader3.ComputeChecksum(data)
            }.Write(bw);

            // Remembers where the next directory record goes before moving to the data area.
            offsetFrom = output.Position;
            output.Position = offsetTo;
            bw.Write(data, 0, data.Length);
            AlignStream(bw);
            // The next table's data starts where this one ended after alignment.
            offsetTo = (uint)output.Position;
        }
    }

    /// <summary>
    /// Aligns the written data
    /// </summary>
    /// <param name="bw">Stream writer.</param>
    private static void AlignStream(BigEndianWriter bw)
    {
        StreamUtils.SetPosition(bw.GetStream(), 4);
    }
}
