/*
 * Serializes a DirectoryBuilder in fixed order: d, v and c, then each mcw entry through a new
 * PacketWriter, then t last.
 */
using System.IO;
internal sealed class ArrayWriter : PacketWriterBase
{
    public ArrayWriter()
    {
    }
    internal override void ZUFiFd(BinaryWriter writer, ShallowCopyable value)
    {
        DirectoryBuilder directory = (DirectoryBuilder)value;
        writer.Write(directory.d());
        writer.Write(directory.v());
        writer.Write(directory.c());
        for (int i = 0; i < directory.mcw().Length; i++)
        {
            new PacketWriter().WritePacket(writer, directory.mcw()[i]);
        }
        writer.Write(directory.t());
    }
}
