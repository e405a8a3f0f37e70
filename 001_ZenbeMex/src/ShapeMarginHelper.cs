/*
 * Sums up to three values from the property bag into the shape's total margin. The first is a
 * parsed size. The other two are lengths, each counted only when its flag property exists and is
 * not of kind None.
 */
using ZenbeMex.Drawing;

internal static class ShapeMarginHelper
{
    internal static void ApplyShapeMargins(PropertyBag5 properties, Shape shape)
    {
        double num = 0.0;
        PropertyItem2 sizeItem = properties[StringTable2.Lookup(-2076904322)];
        if (sizeItem != null)
        {
            num = FontSizeCalculator.ParseSize(sizeItem.GetValue());
            // An invalid parsed size counts as 0 rather than poisoning the sum.
            if (MathUtil.IsInvalid(num))
            {
                num = 0.0;
            }
        }
        PropertyItem2 firstFlag = properties[StringTable2.Lookup(-2076438561)];
        PropertyItem2 secondFlag = properties[StringTable2.Lookup(-2076442353)];
        double num2 = 0.0;
        double num3 = 0.0;
        if (firstFlag != null && !firstFlag.GetValue().IsKind(ValueKind3.None))
        {
            PropertyItem2 firstValue = properties[StringTable2.Lookup(-2076438592)];
            if (firstValue != null)
            {
                num2 = FontSizeCalculator.ParseLength(firstValue.GetValue());
            }
        }
        if (secondFlag != null && !secondFlag.GetValue().IsKind(ValueKind3.None))
        {
            PropertyItem2 secondValue = properties[StringTable2.Lookup(-2076442315)];
            if (secondValue != null)
            {
                num3 = FontSizeCalculator.ParseLength(secondValue.GetValue());
            }
        }
        // For example, a size of 2, a flagged length of 1.5 and an unflagged length give a total
        // of 3.5.
        shape.SetTotalMargin(num + num2 + num3);
    }
}
