/*
 * Serializes the inherited cadText attribute definition as a fixed run of values: a leading 0.0,
 * both alignment points as X/Y reals, extrusion, thickness, angles, height, X scale, default text
 * and three small-int flags.
 */
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;

internal sealed class AttributeDefinitionWriter : CadTextConverter2
{
    protected override void OnBeforeRead()
    {
        this.WriteDouble(0.0);
        this.WriteReal(cadText.FirstAlignment.X);
        this.WriteReal(cadText.FirstAlignment.Y);
        this.WriteReal(cadText.SecondAlignmentPoint.X);
        this.WriteReal(cadText.SecondAlignmentPoint.Y);
        this.WritePoint3D(cadText.ExtrusionDirection);
        this.WriteDouble(cadText.Thickness);
        // The object keeps oblique and rotation angles in degrees; they are converted to radians
        // before writing.
        this.WriteDouble(AngleConverter.DegreesToRadians(cadText.ObliqueAngle));
        this.WriteDouble(AngleConverter.DegreesToRadians(cadText.TextRotation));
        this.WriteDouble(cadText.TextHeight);
        this.WriteDouble(cadText.ScaleX);
        this.WriteString(cadText.DefaultValue);
        this.WriteSmallInt(cadText.GenerationFlag);
        this.WriteSmallInt(cadText.HorizontalJustification);
        this.WriteSmallInt(cadText.VerticalJustification);
    }
}
