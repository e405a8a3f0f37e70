/// <summary>
/// Serializes an EightShortRecord by writing its eight values, one through eight, in order through
/// a BinaryWriter over the stream, then reports success. A record of any other type makes the cast
/// throw InvalidCastException.
/// </summary>
internal sealed class EightFieldWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 a, System.IO.Stream b)
    {
        var dwgPolyline2DEntity = (EightShortRecord)a;
        var val = new System.IO.BinaryWriter(b);
        val.Write(dwgPolyline2DEntity.GetValueOne());
        val.Write(dwgPolyline2DEntity.GetValueTwo());
        val.Write(dwgPolyline2DEntity.GetValueThree());
        val.Write(dwgPolyline2DEntity.GetValueFour());
        val.Write(dwgPolyline2DEntity.GetValueFive());
        val.Write(dwgPolyline2DEntity.GetValueSix());
        val.Write(dwgPolyline2DEntity.GetValueSeven());
        val.Write(dwgPolyline2DEntity.GetValueEight());
        return true;
    }
}
