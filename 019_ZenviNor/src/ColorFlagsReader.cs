/*
 * Reads four consecutive bytes as red, green, blue and alpha, in that order, into a new ColorBytes
 * entity.
 */
using System.IO;

internal sealed class ColorFlagsReader : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader reader)
    {
        var color = new ColorBytes();
        color.SetRed(reader.ReadByte());
        color.SetGreen(reader.ReadByte());
        color.SetBlue(reader.ReadByte());
        color.SetAlpha(reader.ReadByte());
        return color;
    }
}
