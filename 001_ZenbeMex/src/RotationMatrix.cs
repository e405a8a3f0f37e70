/*
 * Builds a single-line shadow node from a ShadowFormat2. The color is resolved through the theme
 * resolver, the transform is identity centred on (0.5, 0.5) with no perspective, and the offset is
 * set from the given angle.
 */
using System;

internal sealed class RotationMatrix : ShapeNodeBase
{
    internal RotationMatrix(ShadowFormat2 shadow, IThemeResolver resolver)
    {
        this.SetShadowType(LineStyle5.Single);
        this.SetColor(shadow.GetFill().ResolveColor(resolver, (IParagraphLayout)null));
        // An offset of 4 and an angle of 0 give X = -4 and Y = 0.
        double num = -shadow.GetOffset() * Math.Cos(shadow.GetBlur().ToRadians());
        double num2 = -shadow.GetOffset() * Math.Sin(shadow.GetBlur().ToRadians());
        this.GetOffsetX().SetValue(num);
        this.GetOffsetY().SetValue(num2);
        this.SetMatrixXX(1.0);
        this.SetMatrixXY(0.0);
        this.SetMatrixYX(0.0);
        this.SetMatrixYY(1.0);
        this.SetOriginX(0.5);
        this.SetOriginY(0.5);
        this.SetPerspectiveY(0.0);
        this.SetPerspectiveX(0.0);
    }
}
