/*
 * Reads four signed 16-bit integers in sequence into a new ShortQuad and returns it as a Record4.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;

internal sealed class ShortQuadReader : ReaderBase2
{
    public ShortQuadReader() { }
    internal override Record4 Deserialize(BinaryReader reader)
    {
        ShortQuad result = new();
        result.d(reader.ReadInt16());
        result.v(reader.ReadInt16());
        result.c(reader.ReadInt16());
        result.t(reader.ReadInt16());
        return result;
    }
}
