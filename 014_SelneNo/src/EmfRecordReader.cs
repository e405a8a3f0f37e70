/*
 * Reads EMF records from a stream container. TryLoad and the image-building method check or read
 * the leading EMR_HEADER. ReadRecordsInto then calls BeginRead, pulls records with ReadNextRecord
 * until AtEnd, and calls ResetState. recordCount and recordIndex track progress, with -1 meaning
 * no read is in progress, while truncated and eofFound keep what the stream has shown so far;
 * BeginRead must run before ReadNextRecord.
 */
using System;
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfRecordReader : ImageLoaderBase2
{
    private readonly BinaryReader reader;
    private ReadContext context;
    private readonly SelneNo.StreamContainer container;
    private readonly bool throwOnError;
    private bool truncated;
    private bool? eofFound;
    /// <summary>
    /// Set when a comment handler throws while throwOnError is false; ResetState leaves it set.
    /// </summary>
    internal bool commentFailed;
    private int recordCount = -1;
    private int recordIndex = -1;

    public EmfRecordReader(SelneNo.StreamContainer container, bool throwOnError = false) : base(container.Stream)
    {
        reader = new BinaryReader(SourceStream);
        this.container = container;
        this.throwOnError = throwOnError;
    }

    public bool AtEnd()
    {
        if (truncated)
        {
            return true;
        }

        // Once the header's count is used up and no EMR_EOF has been read, scans ahead once; if an
        // EOF follows, the count grows to include it, e.g. a header claiming 10 records with an
        // EOF three records later gives recordCount 13.
        if (recordIndex == recordCount && !eofFound.HasValue)
        {
            int count;
            bool found = ScanForEof(out count);
            if (found)
            {
                recordCount += count;
            }

            eofFound = found;
        }

        return recordIndex == recordCount || truncated;
    }

    public override bool TryLoad(SelneNo.LoadOptions loadOptions)
    {
        EmfRecord record = ReadRecordHeader();
        if (record?.Type == EmfRecordType.EMR_HEADER)
        {
            EmfMetafileHeader header = EmfHeaderCodec.ReadEnhancedHeader(record, reader);
            return header != null && header.EmfHeader.Valid;
        }

        return false;
    }

    public override MetaImage __nc1631c0bbf2beef213199b80()
    {
        EmfImage image = new EmfImage();
        image.cstr(container);
        // Reads the first record without the HasBytes check used elsewhere; the header is added to
        // Records here, which is why ReadRecordsInto asks BeginRead to skip it.
        EmfMetafileHeader header = EmfHeaderCodec.ReadMetafileHeader(EmfRecordHandlerBase.ReadRecord(reader), reader);
        if (header != null && header.EmfHeader.Valid)
        {
            image.Records.Add(header);
            image.Header = header;
        }

        return image;
    }

    public void ReadRecordsInto(EmfImage image)
    {
        BeginRead(image.Header, true);
        EmfMetafileHeader header = image.Header;
        if (header != null && header.EmfHeader.Valid)
        {
            MetaObjectList records = image.Records;
            // Other code locking SyncRoot waits until every record is read.
            lock (container.SyncRoot)
            {
                while (!AtEnd())
                {
                    EmfRecord record = ReadNextRecord();
                    if (record != null)
                    {
                        records.Add(record);
                    }
                }
            }
        }

        ResetState();
    }

    public void BeginRead(EmfMetafileHeader header, bool skipHeader)
    {
        if (recordCount > -1)
        {
            throw new EmfException(StringDecoder.DecodeString(312940279));
        }

        if (header != null && header.EmfHeader.Valid)
        {
            context = new ReadContext();
            recordCount = header.EmfHeader.Records;
            recordIndex = 0;
            container.SeekBegin();
            EmfRecord first = ReadRecordHeader();
            // After SeekBegin the header sits at offset 0, so seeking to its Size lands on the
            // next record and the header counts toward recordIndex; otherwise the stream is
            // rewound and the header is read as an ordinary record.
            if (skipHeader && first?.Type == EmfRecordType.EMR_HEADER)
            {
                container.Seek(first.Size, SelneNo.SeekOrigin.Begin);
                recordIndex++;
            }
            else
            {
                container.SeekBegin();
            }
        }
    }

    public EmfRecord ReadNextRecord()
    {
        if (AtEnd())
        {
            return null;
        }

        Stream stream = SourceStream;
        long start = stream.Position;
        EmfRecord header = ReadRecordHeader();
        if (header == null)
        {
            return null;
        }

        EmfRecord record;
        // recordIndex advances whenever the body bytes exist, even if the handler failed and
        // record is null; a short body sets truncated instead, which ends the read.
        if (TryReadRecord(header, out record))
        {
            recordIndex++;
        }

        // Re-seeks to the declared record end, clamped to the stream length, so a handler that
        // reads too few or too many bytes does not shift the next record.
        if (header.Size > 0)
        {
            stream.Seek(Math.Min(start + header.Size, stream.Length), SeekOrigin.Begin);
        }

        return record;
    }

    public void ResetState()
    {
        recordCount = -1;
        recordIndex = -1;
        context = null;
        truncated = false;
        eofFound = null;
    }

    private bool ScanForEof(out int count)
    {
        bool found = false;
        count = 0;
        Stream stream = SourceStream;
        long start = stream.Position;
        long position = start;
        long length = stream.Length;
        while (!found)
        {
            EmfRecord record = ReadRecordHeader();
            if (record == null || record.Size <= 0)
            {
                break;
            }

            position += record.Size;
            stream.Seek(Math.Min(length, position), SeekOrigin.Begin);
            found = record.Type == EmfRecordType.EMR_EOF;
            count++;
        }

        stream.Seek(start, SeekOrigin.Begin);
        return found;
    }

    private bool HasBytes(int count)
    {
        if (count < 0)
        {
            truncated = true;
            return false;
        }

        // Example: at position 100 of a 104-byte stream, HasBytes(8) sets truncated because 108 >
        // 104; a later check that fits clears it again.
        truncated = SourceStream.Position + count > SourceStream.Length;
        return !truncated;
    }

    private EmfRecord ReadRecordHeader()
    {
        EmfRecord record = null;
        // Eight bytes cover the type and size fields; TryReadRecord then checks the remaining Size
        // - 8 bytes.
        if (HasBytes(8))
        {
            record = EmfRecordHandlerBase.ReadRecord(reader);
            if (record.Type == EmfRecordType.EMR_EOF)
            {
                eofFound = true;
            }
        }

        return record;
    }

    private bool TryReadRecord(EmfRecord header, out EmfRecord record)
    {
        record = null;
        // A Size below 8 gives a negative count and marks the stream truncated.
        if (!HasBytes(header.Size - 8))
        {
            return false;
        }

        EmfRecordHandlerBase handler = EmfRecordHandlerRegistry.GetRecordHandler(header.Type);
        try
        {
            if (handler.ReadRecord(ref header, reader, context))
            {
                record = header;
            }
        }
        catch
        {
            // Failures are swallowed unless throwOnError is set; record then stays null while the
            // method still returns true.
            if (throwOnError)
            {
                throw;
            }

            if (handler is EmfCommentRecordHandler)
            {
                commentFailed = true;
            }
        }

        return true;
    }
}
