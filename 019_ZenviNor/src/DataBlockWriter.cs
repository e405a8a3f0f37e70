/*
 * Serializes a block by letting the subclass's WriteBlock fill a new MemoryStream, which ToBytes
 * then returns.
 */
using System.IO;

internal abstract class DataBlockWriter
{
    internal MemoryStream ToBytes()
    {
        MemoryStream materialStream;
        var s = new BinaryPayloadWriter3(materialStream = new MemoryStream());

        this.WriteBlock(s);
        return materialStream;
    }

    internal abstract void WriteBlock(BinaryPayloadWriter3 stream);
}
