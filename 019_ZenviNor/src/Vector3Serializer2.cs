/// <summary>
/// Reads and writes a point of three doubles: ReadPoint decodes X, Y and value from bmul at offset
/// bmum and stores the codec's new offset back in bmum so the next read follows on, while
/// WritePoint sends the same three values, in the same order, to a codec built on GetOwner().
/// </summary>
internal sealed class Vector3Serializer2 : Point3dCodec {
    public override ScalarValue2 ReadPoint() {
        ScalarValue2 point = new ScalarValue2();
        DoubleBitCodec codec = new DoubleBitCodec(bmul, bmum);
        point.SetX(codec.ReadDouble());
        point.SetY(codec.ReadDouble());
        point.SetValue(codec.ReadDouble());
        bmum = codec.GetOffset();
        return point;
    }

    public override void WritePoint(ScalarValue2 point) {
        DoubleBitCodec codec = new DoubleBitCodec(GetOwner());
        double[] values = new double[3];
        values[0] = point.GetX();
        values[1] = point.GetY();
        values[2] = point.GetValue();
        codec.WriteDoubles(values);
    }
}
