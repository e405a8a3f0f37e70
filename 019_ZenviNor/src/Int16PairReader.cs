/// <summary>
/// Reads two little-endian signed 16-bit values, X then Y, into a new ShortPoint2.
/// </summary>
internal sealed class Int16PairReader : RecordParserBase {
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader) {
        ShortPoint2 point = new ShortPoint2();
        point.SetX(reader.ReadInt16());
        point.SetY(reader.ReadInt16());
        return point;
    }
}
