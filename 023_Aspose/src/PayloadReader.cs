/*
 * Reads one record payload, using the indexed or keyed reader depending on the shape's check, and
 * replaces the caller's record with a shape that wraps it.
 */
using System.IO;

internal sealed class PayloadReader : RecordReaderBase3
{
    public PayloadReader()
    {
    }

    internal override bool ReadPayload(ref EmfPlusRecord image, Stream stream)
    {
        ItemShape shape = new ItemShape(image);
        BinaryReader reader = new BinaryReader(stream);

        if (shape.npj())
        {
            shape.d((Payload2)(IndexedRecord)new IndexedRecordReader().xUyiFd(reader));
        }
        else
        {
            shape.d((Payload2)(KeyedRecord)new KeyedRecordReader().xUyiFd(reader));
        }

        // The ref parameter now points the caller at the wrapping shape rather than the original
        // record.
        image = shape;
        return true;
    }
}
