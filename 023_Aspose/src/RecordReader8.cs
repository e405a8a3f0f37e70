/*
 * Reads a 32-bit count into an ImageBrushPayload and, only when it is positive, passes it to
 * ArrayReaders2.ReadSinglePairArray to read the array; a zero or negative count leaves the array
 * unset.
 */
using System.IO;

internal sealed class RecordReader8 : RecordReaderBase4
{
    public RecordReader8()
    {
    }

    internal override Record3 ReadRecord(BinaryReader reader)
    {
        ImageBrushPayload payload = new ImageBrushPayload();
        payload.d(reader.ReadInt32());
        if (payload.d() > 0)
        {
            payload.d(ArrayReaders2.ReadSinglePairArray((uint)payload.d(), reader));
        }
        return payload;
    }
}
