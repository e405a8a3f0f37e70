/*
 * Reads four bytes, in red, green, blue and reserved order, into a new PackedColor5, so each
 * entity moves the stream forward by four bytes.
 */
using System.IO;

internal sealed class RecordReader4 : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader reader)
    {
        PackedColor5 color = new PackedColor5();
        color.SetRed(reader.ReadByte());
        color.SetGreen(reader.ReadByte());
        color.SetBlue(reader.ReadByte());
        color.SetReserved(reader.ReadByte());
        return color;
    }
}
