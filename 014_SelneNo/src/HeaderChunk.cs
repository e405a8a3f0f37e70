/// <summary>
/// Writes a fixed header record, version 22, built from the writer context.
/// </summary>
internal sealed class HeaderChunk : ExportWriterBase
{
    public override uint GetVersion()
    {
        return 22u;
    }

    public HeaderChunk(WriterState state)
        : base(state)
    {
    }

    public override void WriteTo(BinaryStreamWriter2 writer)
    {
        // Order matters: the version, a constant, then width, height, the channel count as ushort,
        // and four single bytes. The casts drop any higher bits.
        writer.Write(GetVersion());
        writer.Write(1768449138);
        writer.Write(context.GetWidth());
        writer.Write(context.GetHeight());
        writer.Write((ushort)context.GetChannelCount());
        writer.Write((byte)context.GetPackedIndex());
        writer.Write((byte)context.GetBitDepth());
        writer.Write((byte)context.GetAuxA());
        writer.Write((byte)context.GetAuxB());
    }
}
