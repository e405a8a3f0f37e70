/*
 * Writes a ShortNode's weight to the stream with a new BinaryWriter and reports success by
 * returning true.
 */
using System.IO;
internal sealed class ValueStreamWriter : HeaderWriterBase
{
    public ValueStreamWriter()
    {
    }
    internal override bool zU8iFd(StateBase state, Stream stream)
    {
        ShortNode node = (ShortNode)state;
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        binaryWriter.Write(node.GetWeight());
        return true;
    }
}
