/*
 * Sets fbez(true) on the shape's fenp() when either of two property groups agrees on one value.
 * The horizontal group needs "HR" plus hralign, halign, wralign and walign, all present and
 * matching HR's value through cssb. The vertical group needs "VR", vvalign, valign and wvalign all
 * matching Value2.TextSymbol002. Nothing here clears the flag.
 */
using ZenbeMex.Drawing;

internal static class ShapeFlagMapper
{
    internal static void ApplyShapeFlags(PropertyBag2 properties, Shape shape)
    {
        PropertyValue horizontal = properties["HR"];
        if (horizontal != null)
        {
            PropertyValue hrAlign = properties["hralign"];
            PropertyValue hAlign = properties["halign"];
            PropertyValue wrAlign = properties["wralign"];
            PropertyValue wAlign = properties["walign"];
            if (hrAlign != null && hrAlign.bmlt().cssb(horizontal.bmlt()) && hAlign != null && hAlign.bmlt().cssb(horizontal.bmlt()) && wrAlign != null && wrAlign.bmlt().cssb(horizontal.bmlt()) && wAlign != null && wAlign.bmlt().cssb(horizontal.bmlt()))
            {
                shape.fenp().fbez(true);
            }
        }
        // The vertical test runs even when the horizontal one already set the flag.
        PropertyValue vertical = properties["VR"];
        PropertyValue vvAlign = properties["vvalign"];
        PropertyValue vAlign = properties["valign"];
        PropertyValue wvAlign = properties["wvalign"];
        if (vertical != null && vertical.bmlt().cssb(Value2.TextSymbol002) && vvAlign != null && vvAlign.bmlt().cssb(Value2.TextSymbol002) && vAlign != null && vAlign.bmlt().cssb(Value2.TextSymbol002) && wvAlign != null && wvAlign.bmlt().cssb(Value2.TextSymbol002))
        {
            shape.fenp().fbez(true);
        }
    }
}
