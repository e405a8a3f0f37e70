/*
 * Reads a packet header. It starts with a 16-bit mode that must be a defined ParameterMode, then
 * eight more 16-bit words, then an image block whose position and size come from the header.
 */
using System;
using System.IO;

internal sealed class HeaderReader26 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        PacketHeader header = new PacketHeader(record);
        var reader = new BinaryReader(stream);
        var mode = reader.ReadUInt16();
        // An undefined mode makes the read return false with the caller's record untouched,
        // because record is only replaced at the end. The two mode bytes are still consumed.
        if (Enum.IsDefined(typeof(ParameterMode), mode))
        {
            header.SetLinkTable((ParameterMode)mode);
        }
        else
        {
            return false;
        }

        header.SetWord1(reader.ReadUInt16());
        header.SetWord2(reader.ReadUInt16());
        header.SetWord3(reader.ReadUInt16());
        header.SetWord4(reader.ReadUInt16());
        header.SetWord5(reader.ReadUInt16());
        header.SetWord6(reader.ReadUInt16());
        header.SetWord7(reader.ReadUInt16());
        header.SetWord8(reader.ReadUInt16());

        // The block reader gets the header's offset widened to long and its flag value doubled;
        // e.g. flags 3 gives a size argument of 6.
        header.SetExtra((ImageBlock)new DibImageBlock((long)header.GetOffset(), (int)header.GetFlags() * 2).ReadEntity(reader));

        record = header;
        return true;
    }
}
