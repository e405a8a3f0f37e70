/*
 * Writes each record as a header through ReaderBase.d and a body through the writer chosen by
 * kjc(), then pads it to its WUfiFd() size.
 */
using System.IO;

internal sealed class RecordSequenceWriter
{
    private readonly Stream stream;

    internal RecordSequenceWriter(Stream stream)
    {
        this.stream = stream;
    }

    internal void WriteRecords(EmfPlusRecord[] records)
    {
        foreach (EmfPlusRecord record in records)
        {
            long position = stream.Position;
            ReaderBase.d(record, stream);
            BUY.d(record.kjc()).dUkiFd(record, stream);
            int internalSize = (int)(stream.Position - position);
            // A declared size of 20 after 16 bytes written skips 4; writing more than declared
            // throws.
            int padSize = record.WUfiFd() - internalSize;
            if (padSize > 0)
            {
                stream.Seek(padSize, SeekOrigin.Current);
                continue;
            }
            if (padSize != 0)
            {
                throw new InvalidInputException(ResourceCache.Lookup(596885619));
            }
        }
    }
}
