/*
 * Reads and writes a point entity whose body is only the entity header; the header hooks move the
 * point location, an optional extrusion direction and an optional separate Z in matching order,
 * chosen by startByte bit 0x04 and flag bits 0x0001 and 0x0002.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PointEntityHandler : CadPointWrapper
{
    public override void ReadBody()
    {
        ReadEntityHeader();
    }

    public override void Process(BitWriter5 objectWriter)
    {
        WriteEntityHeader(objectWriter);
    }

    protected override bool OnReadHeader(byte startByte, short flag, double pointThickness, double appThickness)
    {
        var fStartByte = 1;

        // With bit 0x04 set the location is read as a 2D point, which requires PointLocation to be
        // a Cad2DPoint or the cast throws.
        if ((startByte & 0x04) > 0)
        {
            fStartByte = 0;
        }
        if (fStartByte == 1)
        {
            ReadPoint3DInto(GetPoint().PointLocation);
        }
        else
        {
            ReadPoint2DInto((Cad2DPoint)GetPoint().PointLocation);
        }
        if ((flag & 0x0001) > 0) ReadPoint3DInto(GetPoint().ExtrusionDirection);
        // A separate Z overrides the location's Z, including one just read in 3D form.
        if ((flag & 0x0002) > 0) GetPoint().PointLocation.Z = ReadDouble();
        GetPoint().Thickness = appThickness;

        return true;
    }

    protected override bool WriteHeader(BitWriter5 objectWriter, byte startByte, short flag, double pointThickness, double appThickness)
    {
        if ((startByte & 0x04) > 0)
        {
            reader.WritePoint2DCoords(GetPoint().PointLocation);
        }
        else
        {
            reader.WritePoint3DCoords(GetPoint().PointLocation);
        }

        if ((flag & 0x0001) > 0)
        {
            reader.WritePoint3DCoords(GetPoint().ExtrusionDirection);
        }
        if ((flag & 0x0002) > 0)
        {
            reader.WriteReal(GetPoint().PointLocation.Z);
        }

        return true;
    }
}
