/*
 * Writes a fixed sequence of attribute-definition fields taken from dhra: two alignment points,
 * geometry values, text settings and three small integer codes.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.DiagramData;
internal sealed class CadDimensionWriter2 : AttDefEntity
{
    protected override void WritePrefix()
    {
        // A zero double comes before the alignment points, and a newly constructed point follows
        // them, whatever dhra holds.
        WriteDouble(0.0d);
        WriteReal(dhra.FirstAlignment.X);
        WriteReal(dhra.FirstAlignment.Y);
        WriteReal(dhra.SecondAlignment.X);
        WriteReal(dhra.SecondAlignment.Y);
        WritePoint3D(new Cad3DPoint());
        WriteDouble(dhra.Thickness);
        WriteDouble(dhra.ObliqueAngle);
        // Rotation is stored in degrees but written in radians, so 90 is written as about 1.5708.
        WriteDouble(AngleConverter.DegreesToRadians(dhra.RotationAngle));
        WriteDouble(dhra.TextHeight);
        WriteDouble(dhra.ScaleX);
        WriteString(dhra.DefaultString);
        WriteSmallInt(dhra.GenerationFlag);
        WriteSmallInt(dhra.HorizontalAlignment);
        WriteSmallInt(dhra.VerticalJustification);
    }
}
