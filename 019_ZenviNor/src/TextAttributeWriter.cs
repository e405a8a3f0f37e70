/// <summary>
/// Writes an attribute's fields in a fixed order: a leading zero, 2D start and alignment points,
/// extrusion, thickness, oblique and rotation angles converted from degrees to radians, height,
/// scale, default text, then flags and the two justifications.
/// </summary>
internal sealed class TextAttributeWriter : AttribEntityWriter
{
    protected override void WriteHandleRefs()
    {
        WriteDouble(0d);
        WriteReal(Attrib.TextStartPoint.X);
        WriteReal(Attrib.TextStartPoint.Y);
        WriteReal(Attrib.AttribAlignmentPoint.X);
        WriteReal(Attrib.AttribAlignmentPoint.Y);
        WritePoint3DCoords(Attrib.ExtrusionDirection);
        WriteDouble(Attrib.Thickness);
        WriteDouble(AngleConverter.DegreesToRadians(Attrib.ObliqueAngle));
        WriteDouble(AngleConverter.DegreesToRadians(Attrib.TextRotation));
        WriteDouble(Attrib.TextHeight);
        WriteDouble(Attrib.RelativeScale);
        WriteString(Attrib.DefaultText);
        WriteSmallInt(Attrib.TextFlags);
        WriteSmallInt(Attrib.TextJustH);
        WriteSmallInt(Attrib.TextJustV);
    }
}
