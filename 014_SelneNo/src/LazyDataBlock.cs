/*
 * Holds an element's raw bytes and lazily parses a header from them. ReadBody fills the bytes by
 * seeking to GetByteCount and reading GetChunkSize bytes. GetDataBlock parses the header once,
 * using double-checked locking on a volatile flag. New instances serialize their raw bytes with
 * padding instead of going through the base serializer.
 */
using System.IO;

internal sealed class LazyDataBlock : ResourceSerializer
{
    internal byte[] data;
    private volatile bool isLoaded;
    private readonly object syncRoot = new object();
    /// <summary>
    /// Starts as an empty header, so it is never null before parsing. GetDataBlock replaces it on
    /// first use.
    /// </summary>
    private DataHeader header = new DataHeader();

    internal LazyDataBlock(ElementContext dataset, FontFile5 tag)
        : base(dataset, tag)
    {
    }

    internal LazyDataBlock(ElementFactory4 decoder, uint dictionary, uint tag, uint length)
        : base(decoder, dictionary, tag, length)
    {
    }

    public static string GetFormatName()
    {
        return "1.2.840.10008.1.2";
    }

    /// <summary>
    /// Returns the data. The first byte is stored in data[0]
    /// </summary>
    internal byte[] GetRawBytes()
    {
        this.Load();
        return this.data;
    }

    public byte[] GetBytes()
    {
        this.Load();
        return this.data;
    }

    /// <summary>
    /// Gets the header of the data, loading it on first use.
    /// </summary>
    internal DataHeader GetDataBlock()
    {
        this.EnsureHeaderLoaded();
        return this.header;
    }

    internal override void WriteBody(BinaryStreamReader encoder)
    {
        base.WriteBody(encoder);
    }

    internal override void ReadBody(BinaryStreamReader encoder)
    {
        base.ReadBody(encoder);
        encoder.Seek(this.GetByteCount());
        this.data = encoder.ReadBytes((int)this.GetChunkSize());
    }

    internal override void SerializeAndChecksum(out byte[] ba, out uint maxbytes, out uint bytecnt)
    {
        // Only new blocks are encoded here: their data, if any, is written to a memory stream and
        // then padded. Other blocks use the base serializer.
        if (this.IsNew())
        {
            using var memStream = new MemoryStream();
            using (var myEncoder = new BinaryStreamWriter2(memStream, true))
            {
                if (this.data != null)
                {
                    myEncoder.WriteBytes(this.data);
                }

                this.PadAndFinish(myEncoder, memStream, out ba, out maxbytes, out bytecnt);
                return;
            }
        }

        base.SerializeAndChecksum(out ba, out maxbytes, out bytecnt);
    }

    /// <summary>
    /// The volatile isLoaded flag lets callers skip the lock once the header is parsed. The second
    /// check inside the lock stops two threads that both saw false from parsing twice. isLoaded is
    /// set only after header is assigned, so a thread that sees true also sees the new header.
    /// </summary>
    private void EnsureHeaderLoaded()
    {
        if (!this.isLoaded)
        {
            lock (this.syncRoot)
            {
                // try again, maybe we had a big race and the data is already loaded
                if (this.isLoaded)
                {
                    return;
                }

                // GetBytes calls Load first, so the header is parsed from the loaded data.
                var reader = new DataHeaderReader(this.GetBytes(), this.GetContext());
                reader.Parse();
                this.header = reader.GetHeader();

                this.isLoaded = true;
            }
        }
    }
}
