using System.IO;

internal sealed class ShortRectangleReader : RecordParserBase
{
    /// <summary>
    /// Reads four signed 16-bit values in X, Y, Z, W order, 8 bytes in all.
    /// </summary>
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        ShortVector4 vector = new ShortVector4();
        vector.SetX(reader.ReadInt16());
        vector.SetY(reader.ReadInt16());
        vector.SetZ(reader.ReadInt16());
        vector.SetW(reader.ReadInt16());
        return vector;
    }
}
