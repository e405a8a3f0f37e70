/*
 * Gives derived types a ToBytes method that writes the whole object through a BinaryObjectWriter
 * into a memory stream and returns the stream's bytes.
 */
using System.IO;

internal abstract class BinarySerializable : DefaultPlaceholder
{
    public abstract void WriteContent(BinaryObjectWriter writer);

    protected BinarySerializable()
    {
    }

    public byte[] ToBytes()
    {
        MemoryStream stream = new MemoryStream();
        using (BinaryObjectWriter writer = new BinaryObjectWriter(stream))
        {
            writer.WriteObject(this);
        }
        return stream.ToArray();
    }
}
