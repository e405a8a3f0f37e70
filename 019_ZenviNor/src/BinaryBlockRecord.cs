/*
 * Abstract chunk with a fixed id whose body is its own header followed by the byte array
 * subclasses set; WriteBody ignores the size argument.
 */
using ZenviNor;

[StringValue]
internal abstract class BinaryBlockRecord : ChunkDescriptor
{
    private byte[] data;

    public override int GetId()
    {
        return 943868237;
    }

    protected byte[] GetData()
    {
        return this.data;
    }

    protected void SetData(byte[] value)
    {
        this.data = value;
    }

    public override void WriteBody(StreamContainer container, int size)
    {
        this.WriteOwnHeader(container);
        container.Write(this.GetData());
    }
}
