/// <summary>
/// Writes an item, cast to DirectoryField, as its tag followed by its value.
/// </summary>
internal sealed class PacketWriter : PacketWriterBase
{
    public PacketWriter()
    {
    }

    internal override void WritePacket(System.IO.BinaryWriter writer, ShallowCopyable item)
    {
        var field = (DirectoryField)item;
        writer.Write(field.GetTag());
        writer.Write(field.GetValue());
    }
}
