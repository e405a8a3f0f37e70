/*
 * Pops five operands from the reader and passes them to cqra on the current context as a center
 * point, a radius, a start angle and an end angle. The operands come off in reverse order, so the
 * last one pushed is the end angle and the fifth from the top is x. Each operand must be a
 * NumericValue2 or a DoubleValue, and any other type throws.
 */
using System;

internal sealed class ArcRecordHandler : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		// A null reader is ignored and nothing is drawn.
		if (reader == null)
		{
			return;
		}
		// The count is checked before anything is popped, so too few operands throw with the stack
		// unchanged.
		if (reader.GetItemCount() < 5)
		{
			throw new Exception(ResourceStrings2.GetString(-923442093));
		}
		// Pops run top-down, so for an input of x y r a1 a2 the first pop yields a2.
		TypedValue endAngleValue = reader.PopItem();
		TypedValue startAngleValue = reader.PopItem();
		TypedValue radiusValue = reader.PopItem();
		TypedValue yValue = reader.PopItem();
		TypedValue xValue = reader.PopItem();
		double x;
		if (xValue is NumericValue2)
		{
			x = ((NumericValue2)xValue).GetValue();
		}
		else
		{
			// By this point all five operands are already off the stack, so a type error here
			// leaves them consumed.
			if (!(xValue is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923442093));
			}
			// DoubleValue operands are converted through Magnitude() rather than read directly.
			x = ((DoubleValue)xValue).Magnitude();
		}
		double y;
		if (yValue is NumericValue2)
		{
			y = ((NumericValue2)yValue).GetValue();
		}
		else
		{
			if (!(yValue is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923442093));
			}
			y = ((DoubleValue)yValue).Magnitude();
		}
		double radius;
		if (radiusValue is NumericValue2)
		{
			radius = ((NumericValue2)radiusValue).GetValue();
		}
		else
		{
			if (!(radiusValue is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923442093));
			}
			radius = ((DoubleValue)radiusValue).Magnitude();
		}
		double startAngle;
		if (startAngleValue is NumericValue2)
		{
			startAngle = ((NumericValue2)startAngleValue).GetValue();
		}
		else
		{
			if (!(startAngleValue is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923442093));
			}
			startAngle = ((DoubleValue)startAngleValue).Magnitude();
		}
		double endAngle;
		if (endAngleValue is NumericValue2)
		{
			endAngle = ((NumericValue2)endAngleValue).GetValue();
		}
		else
		{
			if (!(endAngleValue is DoubleValue))
			{
				throw new Exception(ResourceStrings2.GetString(-923442093));
			}
			endAngle = ((DoubleValue)endAngleValue).Magnitude();
		}
		reader.GetCurrentContext().cqra(new Vector3D2(x, y), radius, startAngle, endAngle);
	}
}
