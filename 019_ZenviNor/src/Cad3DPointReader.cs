/*
 * Reads a point count and then that many X, Y, Z double triples from a byte stream into a list of
 * Cad3DPoint, tagged with the Point3DList record kind.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class Cad3DPointReader : ByteStreamReader3
{
    private System.Collections.Generic.List<Cad3DPoint> _items;

    public Cad3DPointReader(byte[] data) : base(data)
    {
        SetOwner(RecordKind2.Point3DList);
        _items = new System.Collections.Generic.List<Cad3DPoint>();
    }

    public System.Collections.Generic.List<Cad3DPoint> GetPoints()
    {
        return _items;
    }

    public void SetPoints(System.Collections.Generic.List<Cad3DPoint> value)
    {
        _items = value;
    }

    public override void Reset()
    {
        // Points are appended to whatever list is current, which SetPoints can replace; a count of
        // zero or less adds none.
        int countOfPoints = ReadInt32();
        for (int i = 0; i < countOfPoints; i++)
        {
            Cad3DPoint cadPoint = new Cad3DPoint();
            cadPoint.X = ReadDouble();
            cadPoint.Y = ReadDouble();
            cadPoint.Z = ReadDouble();

            GetPoints().Add(cadPoint);
        }
    }
}
