/*
 * Reads a four-byte CMYK colour payload, taking the bytes in the order magenta, yellow, black,
 * cyan, and returns it.
 */
using System.IO;

internal sealed class FourByteReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        var color = new CmykColor3();
        color.SetMagenta(reader.ReadByte());
        color.SetYellow(reader.ReadByte());
        color.SetBlack(reader.ReadByte());
        color.SetCyan(reader.ReadByte());
        return color;
    }
}
