/// <summary>
/// Base for objects that serialize to bytes: ToBytes passes this object to a Writer over a memory
/// stream, disposes the writer even if writing fails, then returns the stream's contents.
/// </summary>
abstract internal class BinarySerializable : Peer
{
    public abstract void WriteContent(Writer writer);

    protected BinarySerializable()
    {
    }

    public byte[] ToBytes()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        Writer writer = new Writer(stream);
        try
        {
            writer.eeqc(this);
        }
        finally
        {
            ((System.IDisposable)writer).Dispose();
        }

        return stream.ToArray();
    }
}
