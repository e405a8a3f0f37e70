/*
 * Reads and writes a UCS record made of a name, an origin and the X and Y directions, each point
 * stored as two coordinates.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class UcsEntityData : UcsTableCodec
{
    public override void ReadBody()
    {
        // InitializeState runs before any field is read. Each 2D point is copied into a Cad3DPoint
        // from its X and Y.
        InitializeState();
        GetUcsObject().Name = TextValue;
        CoordinatePair3 origin = ReadPoint2DValue();
        GetUcsObject().Origin = new Cad3DPoint(origin.GetX(), origin.GetY());
        CoordinatePair3 directionX = ReadPoint2DValue();
        GetUcsObject().DirectionX = new Cad3DPoint(directionX.GetX(), directionX.GetY());
        CoordinatePair3 directionY = ReadPoint2DValue();
        GetUcsObject().DirectionY = new Cad3DPoint(directionY.GetX(), directionY.GetY());
    }

    public override void Process(BitWriter5 a)
    {
        WriteHandleData();
        // The points are written in the same order ReadBody reads them.
        reader.WritePoint2DCoords(GetUcsObject().Origin);
        reader.WritePoint2DCoords(GetUcsObject().DirectionX);
        reader.WritePoint2DCoords(GetUcsObject().DirectionY);
    }
}
