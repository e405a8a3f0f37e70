/// <summary>
/// Collects a named chunk's body in an in-memory stream that callers fill through GetWriter or
/// GetStream. It then serializes the chunk into another BinaryPacketWriter as the name, a start
/// code, a length and the delimited body. WriteOnce makes that output happen at most once per
/// instance, and WriteHeader writes only the name with an empty-chunk marker in place of a body.
/// </summary>
internal class ChunkWriter2
{
    private readonly System.IO.MemoryStream stream;
    private readonly BinaryPacketWriter writer;
    private readonly string name;
    private bool written;

    internal ChunkWriter2(string name)
    {
        this.stream = new global::System.IO.MemoryStream();
        this.writer = new BinaryPacketWriter(this.stream);
        this.name = name;
    }

    internal global::System.IO.Stream GetStream()
    {
        return this.stream;
    }

    internal BinaryPacketWriter GetWriter()
    {
        return this.writer;
    }

    internal string GetName()
    {
        return this.name;
    }

    internal virtual void WriteEntry(BinaryPacketWriter writer)
    {
        writer.WriteSizedString(this.name);
        writer.WriteCommandCode(CommandCode2.StartChunk);
        writer.WriteElementKind(ElementKind3.ChunkLength);
        // The length field is 16 more than the buffered body, so a 100-byte body writes 116.
        writer.WriteUInt((uint)(16 + this.stream.Length));
        writer.WriteCommandCode(CommandCode2.ChunkBody);
        writer.WriteElementKind(ElementKind3.DataStart);
        writer.WriteMemoryStream(this.stream);
        writer.WriteElementKind(ElementKind3.DataEnd);
    }

    internal void WriteOnce(BinaryPacketWriter writer)
    {
        if (this.written)
            return;

        this.WriteEntry(writer);
        // The flag is set only after WriteEntry returns, so if WriteEntry throws, a later call
        // tries again.
        this.written = true;
    }

    internal void WriteHeader(BinaryPacketWriter writer)
    {
        writer.WriteSizedString(this.name);
        writer.WriteCommandCode(CommandCode2.StartChunk);
        writer.WriteElementKind(ElementKind3.EmptyChunk);
    }
}
