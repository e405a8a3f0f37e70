/*
 * Opens the data of the tagged record that belongs to the given reader's parent, according to the
 * record's type. Stored data is returned as the raw stream, the two deflate types and the
 * bzip2-style type get a decompressing wrapper over it, and any other type throws NestedException
 * naming that type.
 */
using System.IO;

internal sealed class CompressedStreamReader : ElementBase2
{
    private readonly TaggedRecord record;

    public CompressedStreamReader(ByteReader reader)
    {
        // The cast throws InvalidCastException when the parent component is not a TaggedRecord.
        record = (TaggedRecord)reader.GetParentComponent();
    }

    public RecordType2 GetCompressionMethod()
    {
        return record.GetRecordType();
    }

    public Stream GetRawStream()
    {
        return record.GetDataReader();
    }

    public Stream OpenDecompressedStream()
    {
        RecordType2 compressionMethod = GetCompressionMethod();
        switch (compressionMethod)
        {
            case RecordType2.STORED:
                return GetRawStream();
            case RecordType2.DEFLATED:
                return new ZlibStream(GetRawStream(), true);
            case RecordType2.DEFLATED_NO_WRAP:
                return new ZlibStream(GetRawStream());
            case RecordType2.BZip2Style:
                return new BZip2InputStream(GetRawStream());
            default:
                {
                    throw new NestedException("can't recognise compression algorithm: " + compressionMethod);
                }
        }
    }
}
