/// <summary>
/// Writes a line entity: Close emits the entity body, and the header override writes both endpoints
/// as 3D or 2D coordinates, then optionally the extrusion direction and the first point's Z as
/// elevation.
/// </summary>
internal sealed class LineEntityWriter : LineEntity2
{
    public override void Close()
    {
        WriteEntityBody();
    }

    protected override bool WriteEntityHeader(BitWriter5 writer, byte dataFlags, short entityFlags, double first, double second)
    {
        var writeThreeD = true;

        // If the 4 bit is set, only 2D coordinates are written. For example, dataFlags 5 has it
        // set, so only X and Y of each endpoint go out.
        if ((dataFlags & 4) > 0)
        {
            writeThreeD = false;
        }

        if (writeThreeD)
        {
            WritePoint3DCoords(GetLine().FirstPoint);
            WritePoint3DCoords(GetLine().SecondPoint);
        }
        else
        {
            WritePoint2DCoords(GetLine().FirstPoint);
            WritePoint2DCoords(GetLine().SecondPoint);
        }

        if ((entityFlags & 1) > 0)
        {
            WritePoint3DCoords(GetLine().ExtrusionDirection);
        }

        if ((entityFlags & 2) > 0)
        {
            double elevation = GetLine().FirstPoint.Z;
            WriteReal(elevation);
        }

        return true;
    }
}
