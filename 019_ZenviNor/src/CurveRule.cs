/*
 * Carries out a curve operator on the reader's operand stack. It needs five numeric operands and
 * pops them all. Each one may be an integer or a real value and is converted to a double. It then
 * adds a curve, centred at (x, y) with a radius and start and end angles, to the reader's current
 * context.
 */
using System;

internal sealed class CurveRule : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		// The count is checked before anything is popped, so a short stack leaves the operands
		// untouched. A wrong operand type found later throws only after all five have already been
		// popped.
		if (reader.GetItemCount() < 5)
		{
			throw new Exception(ResourceStrings2.GetString(-923442164));
		}
		// Operands come off in reverse push order: the top item is the end angle and the fifth
		// popped is x, so they were pushed as x, y, radius, start, end.
		TypedValue item = reader.PopItem();
		TypedValue item2 = reader.PopItem();
		TypedValue item3 = reader.PopItem();
		TypedValue item4 = reader.PopItem();
		TypedValue item5 = reader.PopItem();
		double x;
		if (item5 is NumericValue2 xInteger)
		{
			x = xInteger.GetValue();
		}
		else
		{
			if (!(item5 is DoubleValue xReal))
			{
				throw new Exception(ResourceStrings2.GetString(-923442164));
			}
			x = xReal.Magnitude();
		}
		double y;
		if (item4 is NumericValue2 yInteger)
		{
			y = yInteger.GetValue();
		}
		else
		{
			if (!(item4 is DoubleValue yReal))
			{
				throw new Exception(ResourceStrings2.GetString(-923442164));
			}
			y = yReal.Magnitude();
		}
		double radius;
		if (item3 is NumericValue2 radiusInteger)
		{
			radius = radiusInteger.GetValue();
		}
		else
		{
			if (!(item3 is DoubleValue radiusReal))
			{
				throw new Exception(ResourceStrings2.GetString(-923442164));
			}
			radius = radiusReal.Magnitude();
		}
		double startAngle;
		if (item2 is NumericValue2 startInteger)
		{
			startAngle = startInteger.GetValue();
		}
		else
		{
			if (!(item2 is DoubleValue startReal))
			{
				throw new Exception(ResourceStrings2.GetString(-923442164));
			}
			startAngle = startReal.Magnitude();
		}
		double endAngle;
		if (item is NumericValue2 endInteger)
		{
			endAngle = endInteger.GetValue();
		}
		else
		{
			if (!(item is DoubleValue endReal))
			{
				throw new Exception(ResourceStrings2.GetString(-923442164));
			}
			endAngle = endReal.Magnitude();
		}
		reader.GetCurrentContext().AddCurve(new Vector3D2(x, y), radius, startAngle, endAngle);
	}
}
