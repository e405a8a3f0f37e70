/*
 * Serializes an object to a byte array by writing it as a single item through a BlockStreamWriter
 * into an in-memory stream.
 */
using System.IO;

internal abstract class BinarySerializable
{
    public abstract void WriteTo(BlockStreamWriter writer);

    public virtual byte[] ToBytes()
    {
        MemoryStream stream = new MemoryStream();
        BlockStreamWriter writer = new BlockStreamWriter(stream);

        writer.WriteItem(this);

        return stream.ToArray();
    }
}
