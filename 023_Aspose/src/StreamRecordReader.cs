/*
 * Reads an optional image header and a required info block from a stream, then walks the
 * variable-length records that follow until an end position. That end position comes from the info
 * block's word count plus the header size. Each parsed record is added to the document, and
 * extended records are also collected into a group that is added once complete. CanRead runs the
 * same header and info checks without reading records and returns the stream to where it started.
 */
using System.Drawing;
using System.IO;

internal sealed class StreamRecordReader : RecordReaderBase2
{
    internal StreamRecordReader(Stream d) : base(d)
    {
    }

    internal override ImageSource ReadRecords()
    {
        DocumentRecord document = new DocumentRecord();
        ImageHeader3 header = new ImageHeader3();
        HeaderReader4 headerReader = new HeaderReader4();
        long startPosition = this.GetStream().Position;
        long droppedHeaderSize = 0L;
        // If no header parses, the stream rewinds so that the info block is read from the original
        // start position.
        if (!headerReader.TryRead(ref header, this.GetStream()))
        {
            this.GetStream().Seek(startPosition, SeekOrigin.Begin);
        }
        else
        {
            Rectangle bounds = header.GetBoundingBox().ToRectangle();
            // A header with zero width or height is dropped, but its size still counts toward the
            // end position.
            if (bounds.Width != 0 && bounds.Height != 0)
            {
                document.SetHeader(header);
            }
            else
            {
                droppedHeaderSize = header.GetHeaderSize();
            }
        }
        InfoBlock info = new InfoBlock();
        // Unlike the header, the info block is required, and its absence throws.
        if (!new InfoReader().TryRead(ref info, this.GetStream()))
        {
            throw new ParseException3();
        }
        document.SetInfo(info);
        // Example: an info block declaring 100 words with a kept 22-byte header gives 200 + 22 =
        // 222.
        long endPosition = GetEndPosition(document) + droppedHeaderSize;
        RecordGroup group = new RecordGroup();
        while (this.GetStream().Position < endPosition)
        {
            RecordBase4 record = new RecordBase4();
            long recordStart = this.GetStream().Position;
            if (!HeaderReaderBase.TryReadRecordHeader(ref record, this.GetStream()))
            {
                throw new ParseException2(ResourceCache.Lookup(596888038));
            }
            if (RecordFactory2.GetReader(record.GetRecordType()).ReadRecord(ref record, this.GetStream()))
            {
                ExtendedRecord extended = record as ExtendedRecord;
                if (extended != null)
                {
                    group.Add(extended);
                    // A completed group goes into the list before the record that completed it,
                    // and a fresh group starts collecting.
                    if (group.IsComplete())
                    {
                        ((ImageSource)document).GetRecords().Add(group);
                        group = new RecordGroup();
                    }
                }
                ((ImageSource)document).GetRecords().Add(record);
            }
            // A record type of zero ends the loop after that record has been handled.
            if ((ushort)record.GetRecordType() == 0)
            {
                break;
            }
            long consumed = (int)(this.GetStream().Position - recordStart);
            // Record size is in 16-bit words. For example, size 10 means 20 bytes, so if the
            // reader consumed 14, the remaining 6 are skipped. Reading past the declared size
            // throws.
            long remaining = record.GetSize() * 2u - consumed;
            if (remaining > 0L)
            {
                this.GetStream().Seek(remaining, SeekOrigin.Current);
            }
            else if (remaining < 0L)
            {
                throw new InvalidInputException(ResourceCache.Lookup(596786131));
            }
            // Reading stops once fewer than six bytes remain before the end position.
            if (this.GetStream().Position + 6L > endPosition)
            {
                break;
            }
        }
        return document;
    }

    internal override bool CanRead()
    {
        bool result = true;
        long startPosition = this.GetStream().Position;
        try
        {
            ImageHeader3 header = new ImageHeader3();
            HeaderReader4 headerReader = new HeaderReader4();
            if (!headerReader.TryRead(ref header, this.GetStream()))
            {
                this.GetStream().Seek(startPosition, SeekOrigin.Begin);
            }
            InfoBlock info = new InfoBlock();
            InfoReader infoReader = new InfoReader();
            if (!infoReader.TryRead(ref info, this.GetStream()))
            {
                result = false;
            }
        }
        finally
        {
            // This rewind runs even when a reader throws, so a probe never moves the stream.
            this.GetStream().Seek(startPosition, SeekOrigin.Begin);
        }
        return result;
    }

    private static long GetEndPosition(DocumentRecord document)
    {
        // The word count is doubled to give the file size in bytes.
        ulong fileSize = document.GetInfo().GetFileSizeInWords() * 2u;
        int headerSize;
        if (document.GetHeader() == null)
        {
            headerSize = 0;
        }
        else
        {
            headerSize = document.GetHeader().GetHeaderSize();
        }
        return (long)fileSize + headerSize;
    }
}
