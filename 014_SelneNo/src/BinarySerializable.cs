/*
 * Abstract base for objects that write themselves in binary form. SerializeToMemory wraps a new
 * MemoryStream in a BinaryStreamWriter, lets the subclass fill it through WriteContent, and
 * returns that stream to the caller.
 */
using System.IO;

internal abstract class BinarySerializable
{
    protected BinarySerializable()
    {
    }

    internal MemoryStream SerializeToMemory()
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream);
        WriteContent(writer);
        return memoryStream;
    }

    [PortingFlag(true)]
    internal abstract void WriteContent(BinaryStreamWriter writer);
}
