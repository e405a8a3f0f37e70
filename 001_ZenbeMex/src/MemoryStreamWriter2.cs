/*
 * Serialization goes into an in-memory buffer under the name "NsfViewDocInfo", and FinishWrite
 * emits the whole buffer as one record tagged 0x30 through WriteRecord.
 */
using System.IO;

internal sealed class MemoryStreamWriter2 : BufferedWriter
{
    public MemoryStreamWriter2(Stream stream)
        : base(stream)
    {
    }

    public MemoryStreamWriter2(Stream stream, int size, bool ownsStream) : base(stream, size, ownsStream)
    {
    }

    /// <summary>
    /// The buffer is never cleared, so the record holds every byte written since construction,
    /// including writes made directly through GetStream.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly MemoryStream buffer = new MemoryStream();

    protected override void FinishWrite()
    {
        WriteRecord(0x30, buffer.ToArray());
    }

    public override void WriteTo(NodeBase2 node)
    {
        node.Serialize(buffer, "NsfViewDocInfo");
    }

    public override void WriteTo(AsnObject item)
    {
        item.Serialize(buffer, "NsfViewDocInfo");
    }

    public override Stream GetStream()
    {
        return buffer;
    }
}
