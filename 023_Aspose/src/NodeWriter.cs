/*
 * Writes a NodeRecord's value, then its message via MessageWriter, to the same writer.
 */
using System.IO;

internal sealed class NodeWriter : RecordWriterBase2
{
    public NodeWriter()
    {
    }

    internal override void WriteNode(Record3 e, BinaryWriter f)
    {
        NodeRecord r = e as NodeRecord;
        f.Write(r.GetValue());
        new MessageWriter().WriteMessage(r.GetMessage(), f);
    }
}
