/// <summary>
/// Writes a ShortPoint2's X then Y, the order Int16PairReader reads them back.
/// </summary>
internal sealed class Int16PairWriter : BinaryWritableBase {
    internal override void WriteTo(KindedBase value, System.IO.BinaryWriter writer) {
        ShortPoint2 point = (ShortPoint2)value;
        writer.Write(point.GetX());
        writer.Write(point.GetY());
    }
}
