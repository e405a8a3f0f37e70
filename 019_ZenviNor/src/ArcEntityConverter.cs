/// <summary>
/// Reads and writes an arc's geometry after the entity header. The centre is read as a 2D point,
/// and its Z comes from the header elevation. Angles are stored in radians but kept in degrees on
/// the arc. Flag bit 1 adds an extrusion direction, and bit 2 adds an explicit centre Z that
/// overrides the elevation.
/// </summary>
internal sealed class ArcEntityConverter : ArcEntityHandler2
{
    // Methods
    public override void ReadBody() => ReadEntityHeader();

    public override void Process(BitWriter5 writer) => WriteEntityHeader(writer);

    // Virtual methods
    protected override bool OnReadHeader(byte kind, short flags, double elevation, double thickness)
    {
        ReadPoint2DInto((ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint)GetArc().CenterPoint);
        // Z starts as the header elevation so a centre without flag bit 2 still gets a height.
        GetArc().CenterPoint.Z = elevation;
        GetArc().Radius = ReadDouble();
        GetArc().StartAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        GetArc().EndAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        // Bit value 1 marks a stored extrusion direction; without it the arc's existing
        // ExtrusionDirection is left as is.
        if ((flags & 1) > 0)
        {
            ReadPoint3DInto(GetArc().ExtrusionDirection);
        }
        if ((flags & 2) > 0)
        {
            // Replaces the elevation set above; for example, elevation 0 with a stored 5.0 leaves
            // Z at 5.0.
            GetArc().CenterPoint.Z = ReadDouble();
        }
        // Thickness comes only from the header, not from this body.
        GetArc().Thickness = thickness;
        return true;
    }

    protected override bool WriteHeader(BitWriter5 writer, byte kind, short flags, double elevation, double thickness)
    {
        // Writes the same fields as the read, in the same order.
        reader.WritePoint2DCoords(GetArc().CenterPoint);
        reader.WriteReal(GetArc().Radius);
        reader.WriteReal(AngleConverter.DegreesToRadians(GetArc().StartAngle));
        reader.WriteReal(AngleConverter.DegreesToRadians(GetArc().EndAngle));
        if ((flags & 1) > 0)
        {
            reader.WritePoint3DCoords(GetArc().ExtrusionDirection);
        }
        if ((flags & 2) > 0)
        {
            // Without bit 2 no Z is written, and reading falls back to the header elevation.
            reader.WriteReal(GetArc().CenterPoint.Z);
        }
        return true;
    }
}
