/*
 * Writes a packet header as a 16-bit link-table value followed by eight words in fixed order. It
 * then writes the header's extra item through a BlockEntry and reports success.
 */
using System.IO;

internal sealed class HeaderWriter12 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        var header = (PacketHeader)record;
        var writer = new BinaryWriter(stream);

        // Casting to ushort keeps only the low 16 bits of the link-table value.
        writer.Write((ushort)header.GetLinkTable());
        writer.Write(header.GetWord1());
        writer.Write(header.GetWord2());
        writer.Write(header.GetWord3());
        writer.Write(header.GetWord4());
        writer.Write(header.GetWord5());
        writer.Write(header.GetWord6());
        writer.Write(header.GetWord7());
        writer.Write(header.GetWord8());

        new BlockEntry().WriteItem(writer, header.GetExtra());

        return true;
    }
}
