/*
 * Captures a shape's text box wrap mode and horizontal margin sum once, at construction, so the
 * two getters return fixed values. DML shapes take both values from body properties, falling back
 * to no wrap and zero margins when that data is missing. Other shapes read the TextBox directly.
 */
using ZenbeMex.Drawing;
internal sealed class TextBoxLayoutInfo
{
    private readonly ZenbeMex.Drawing.TextBoxWrapMode wrapMode;

    private readonly double horizontalMargins;

    internal TextBoxLayoutInfo(ZenbeMex.Drawing.Shape shape)
    {
        if (shape.MarkupLanguage == ShapeMarkupLanguage.Dml)
        {
            k7 shapeData = (object)shape.yd() as k7;
            if (shapeData == null || shapeData.e() == null)
            {
                this.wrapMode = ZenbeMex.Drawing.TextBoxWrapMode.None;
                this.horizontalMargins = 0.0;
                return;
            }
            dba bodyProperties = shapeData.e().j().h();
            this.wrapMode = bodyProperties.ma();
            // K and J are summed first, so Ag.La converts the total once rather than each margin
            // separately.
            int num = bodyProperties.K() + bodyProperties.J();
            this.horizontalMargins = Ag.La(num);
            return;
        }
        ZenbeMex.Drawing.TextBox textBox = shape.TextBox;
        this.wrapMode = textBox.TextBoxWrapMode;
        this.horizontalMargins = textBox.InternalMarginLeft + textBox.InternalMarginRight;
    }

    internal ZenbeMex.Drawing.TextBoxWrapMode GetWrapMode()
    {
        return this.wrapMode;
    }

    internal double GetHorizontalMargins()
    {
        return this.horizontalMargins;
    }
}
