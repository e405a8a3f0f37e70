/*
 * Positions a floating shape from a property set, and does nothing unless the property fetched
 * first exists and its B() satisfies m(VU9.Nr). Left comes from a stored value or from
 * position.U(), and top always from position.F(). Each then has an optional offset added wherever
 * YJ.M returns false.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class kU1
{
	internal static void d(zU9 properties, ZenbeMex.Drawing.Shape shape, BU9 position)
	{
		int zOrder;
		double rawZOrder;
		double left;
		double top;
		pU9 property = properties[YFP.O(-745916407)];
		if (property == null)
		{
			return;
		}
		if (property.B().m(VU9.Nr))
		{
			shape.WrapType = ZenbeMex.Drawing.WrapType.None;
			rawZOrder = properties.m(YFP.O(-745915216));
			if (!YJ.M(rawZOrder))
			{
				rawZOrder = YJ.T(rawZOrder, -2.147483646E+09, 2.147483646E+09);
				zOrder = wE.d(rawZOrder);
				shape.BehindText = zOrder < 0;
				if (zOrder < 0)
				{
					zOrder += int.MaxValue;
				}
				shape.ZOrder = zOrder;
			}
			double leftValue = properties.b(YFP.O(-745915358));
			left = ((!YJ.M(leftValue)) ? leftValue : position.U().t());
			double leftOffset = properties.b(YFP.O(-746427869));
			if (!YJ.M(leftOffset))
			{
				left += leftOffset;
			}
			shape.Left = left;
			top = position.F().t();
			double topOffset = properties.b(YFP.O(-746427433));
			if (!YJ.M(topOffset))
			{
				top += topOffset;
			}
			shape.Top = top;
		}
	}
}
