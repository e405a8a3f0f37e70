/// <summary>
/// Adds a base value and two optional values, then passes the sum to shape.hr. The base value is
/// reset to 0 when YJ.M rejects it. Each optional value counts only if its flag property is
/// present, the flag does not match VU9.t, and the value property exists. For example, a base of 10
/// plus a flagged value of 5, with the second flag absent, gives 15.
/// </summary>
internal static class ShapeOffsetReader
{
    internal static void Read(zU9 properties, ZenbeMex.Drawing.Shape shape)
    {
        double baseValue = 0d;
        pU9 baseProperty = properties[YFP.O(-745882753)];
        if (baseProperty != null)
        {
            baseValue = SC3.m(baseProperty.B());
            if (YJ.M(baseValue))
            {
                baseValue = 0d;
            }
        }
        pU9 firstFlag = properties[YFP.O(-746430203)];
        pU9 secondFlag = properties[YFP.O(-746428491)];
        double firstValue = 0d;
        double secondValue = 0d;
        if (firstFlag != null && !firstFlag.B().m(VU9.t))
        {
            pU9 firstProperty = properties[YFP.O(-746428676)];
            if (firstProperty != null)
            {
                firstValue = SC3.O(firstProperty.B());
            }
        }
        if (secondFlag != null && !secondFlag.B().m(VU9.t))
        {
            pU9 secondProperty = properties[YFP.O(-746428497)];
            if (secondProperty != null)
            {
                secondValue = SC3.O(secondProperty.B());
            }
        }
        shape.hr(baseValue + firstValue + secondValue);
    }
}
