/*
 * Reads one record body from the stream, wraps the caller's record with it, replaces the caller's
 * reference with that wrapper, and always reports success.
 */
using System.IO;

internal sealed class RecordReader12 : HeaderReaderBase
{
    public RecordReader12()
    {
    }

    internal override bool ReadRecord(ref RecordBase4 record, Stream stream)
    {
        ReaderWrapper2 wrapper = new ReaderWrapper2(record);
        BinaryReader binaryReader = new BinaryReader(stream);
        wrapper.SetReadState((RecordBody)new BodyReader().Read(binaryReader));
        record = wrapper;
        return true;
    }
}
