/// <summary>
/// Writes a text entity in compact form: a leading byte of eight flags marks which fields hold
/// default values, and those fields are then left out.
/// </summary>
internal class TextEntityWriter3 : CadTextConverter2
{
    protected override void OnAfterRead()
    {
        byte b = 0;
        if (cadText.Elevation == 0d)
        {
            b |= 1;
        }
        if (cadText.SecondAlignmentPoint.X == 0.0 && cadText.SecondAlignmentPoint.Y == 0.0)
        {
            b |= 2;
        }
        if (cadText.ObliqueAngle == 0d)
        {
            b |= 4;
        }
        if (cadText.TextRotation == 0d)
        {
            b |= 8;
        }
        // A scale of 0 and a scale of 1 both count as the default and are omitted.
        if (cadText.ScaleX == 0.0 || cadText.ScaleX == 1.0)
        {
            b |= 0x10;
        }
        if (cadText.GenerationFlag == 0)
        {
            b |= 0x20;
        }
        if (cadText.HorizontalJustification == 0)
        {
            b |= 0x40;
        }
        if (cadText.VerticalJustification == 0)
        {
            b |= 0x80;
        }
        // Bit meanings: 1 elevation zero, 2 second alignment point at the origin, 4 oblique angle
        // zero, 8 rotation zero, 0x10 default scale, 0x20 generation flag zero, 0x40 horizontal
        // justification zero, 0x80 vertical justification zero. Example: a text where only the
        // rotation is set, to 30, gives 0xF7.
        WriteByte(b);
        if ((b & 1) == 0)
        {
            WriteReal(cadText.Elevation);
        }
        WriteReal(cadText.FirstAlignment.X);
        WriteReal(cadText.FirstAlignment.Y);
        if ((b & 2) == 0)
        {
            // Each coordinate of the second point is written together with the matching coordinate
            // of the first point.
            WriteDouble2D(cadText.SecondAlignmentPoint.X, cadText.FirstAlignment.X);
            WriteDouble2D(cadText.SecondAlignmentPoint.Y, cadText.FirstAlignment.Y);
        }
        WriteExtrusion(cadText.ExtrusionDirection);
        WriteThickness(cadText.Thickness);
        if ((b & 4) == 0)
        {
            // Angles are kept in degrees on the entity but written in radians.
            WriteReal(AngleConverter.DegreesToRadians(cadText.ObliqueAngle));
        }
        if ((b & 8) == 0)
        {
            WriteReal(AngleConverter.DegreesToRadians(cadText.TextRotation));
        }
        // Text height, the first alignment point, extrusion, thickness and the string are written
        // whatever the flags say.
        WriteReal(cadText.TextHeight);
        if ((b & 0x10) == 0)
        {
            WriteReal(cadText.ScaleX);
        }
        WriteString(cadText.DefaultValue);
        if ((b & 0x20) == 0)
        {
            WriteSmallInt(cadText.GenerationFlag);
        }
        if ((b & 0x40) == 0)
        {
            WriteSmallInt(cadText.HorizontalJustification);
        }
        if ((b & 0x80) == 0)
        {
            WriteSmallInt(cadText.VerticalJustification);
        }
    }
}
