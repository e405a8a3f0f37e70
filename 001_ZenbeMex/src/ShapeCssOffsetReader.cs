/*
 * Sets a shape's offset to a base length plus two border widths. Each width counts only when its
 * style declaration exists and is not none.
 */
using ZenbeMex.Drawing;

internal static class ShapeCssOffsetReader
{
    internal static void Apply(CssDeclarationBlock declarations, Shape shape)
    {
        double baseOffset = 0d;
        CssDeclaration baseDeclaration = declarations[StringTable.Get(-612939402)];
        if (baseDeclaration != null)
        {
            baseOffset = CssValueConverter.ToDouble(baseDeclaration.GetValue());
            // A NaN result falls back to 0 so that the sum stays a number.
            if (MathUtil.IsNaN(baseOffset))
            {
                baseOffset = 0d;
            }
        }
        CssDeclaration firstStyle = declarations[StringTable.Get(-612478552)];
        CssDeclaration secondStyle = declarations[StringTable.Get(-612478696)];
        double firstWidth = 0d;
        double secondWidth = 0d;
        if (firstStyle != null && !firstStyle.GetValue().IsSame(CssValue.None))
        {
            CssDeclaration widthDeclaration = declarations[StringTable.Get(-612478575)];
            if (widthDeclaration != null)
            {
                firstWidth = CssValueConverter.ToPoints(widthDeclaration.GetValue());
            }
        }
        if (secondStyle != null && !secondStyle.GetValue().IsSame(CssValue.None))
        {
            CssDeclaration widthDeclaration = declarations[StringTable.Get(-612478718)];
            if (widthDeclaration != null)
            {
                secondWidth = CssValueConverter.ToPoints(widthDeclaration.GetValue());
            }
        }
        // Example: a base of 2, a first style that is not none with width 1.5, and a second style
        // of none give 3.5.
        shape.SetCssOffset(baseOffset + firstWidth + secondWidth);
    }
}
