/*
 * Places a shape from a property bag. This happens only when the positioning value is absolute.
 */
using ZenbeMex.Drawing;

internal static class ShapePositioner
{
	internal static void PositionShape(PropertyBag5 d, Shape e, LayoutContext x)
	{
		PropertyItem2 item = d[StringTable2.Lookup(-2076936298)];
		// With the property missing, or with a value that is not absolute, the shape is left
		// untouched.
		if (item == null)
		{
			return;
		}
		if (item.GetValue().HasKind(ValueKind3.Absolute))
		{
			e.WrapType = ZenbeMex.Drawing.WrapType.None;
			double num = d.GetNumber(StringTable2.Lookup(-2076940081));
			if (!MathUtil.IsNaN(num))
			{
				// Clamping keeps the value inside int range before conversion. A negative result
				// puts the shape behind text and is shifted up by int.MaxValue, so -5 becomes
				// 2147483642.
				num = MathUtil.Clamp(num, -2.147483646E+09, 2.147483646E+09);
				int num2 = NumberRounding.ToInt(num);
				e.BehindText = (num2 < 0);
				if (num2 < 0)
				{
					num2 += int.MaxValue;
				}
				e.ZOrder = num2;
			}
			double num3 = d.GetLength(StringTable2.Lookup(-2076939395));
			// Left falls back to the layout's current X when no length is given. An offset is
			// added if present.
			double num4 = MathUtil.IsNaN(num3) ? x.GetCurrentX().ToPoints() : num3;
			double num5 = d.GetLength(StringTable2.Lookup(-2076441935));
			if (!MathUtil.IsNaN(num5))
			{
				num4 += num5;
			}
			e.Left = num4;
			// Top always starts from the current Y. Only the offset is optional.
			double num6 = x.GetCurrentY().ToPoints();
			double num7 = d.GetLength(StringTable2.Lookup(-2076441875));
			if (!MathUtil.IsNaN(num7))
			{
				num6 += num7;
			}
			e.Top = num6;
		}
	}
}
