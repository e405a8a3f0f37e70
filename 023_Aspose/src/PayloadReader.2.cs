/*
 * Replaces the caller's record with a BufferedPayload of it, filled with data read from the
 * stream.
 */
using System.IO;

internal sealed class PayloadReader : HeaderReaderBase
{
    public PayloadReader()
    {
    }

    internal override bool ReadPayload(ref ParentState record, Stream stream)
    {
        BufferedPayload payload = new BufferedPayload(record);
        if (payload.GetSize() > 3u)
        {
            // For example, a size of 5 reads (5 - 3) * 2 = 4 bytes; a size of 3 or less reads
            // nothing.
            byte[] data = new BinaryReader(stream).ReadBytes(((int)payload.GetSize() - 3) * 2);
            payload.SetData(data);
        }

        record = payload;
        return true;
    }
}
