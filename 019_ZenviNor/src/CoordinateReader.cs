/// <summary>
/// Builds a Coordinate2 from a little-endian uint flags value followed by single-precision X, then
/// Y.
/// </summary>
internal sealed class CoordinateReader : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader a)
    {
        var dwgPoint2DWithWidth = new Coordinate2();
        dwgPoint2DWithWidth.SetFlags(a.ReadUInt32());
        dwgPoint2DWithWidth.SetX(a.ReadSingle());
        dwgPoint2DWithWidth.SetY(a.ReadSingle());
        return dwgPoint2DWithWidth;
    }
}
