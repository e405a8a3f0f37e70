/*
 * Collects the parts of a radial gradient one at a time, then builds a RadialGradientValue. Each
 * setter accepts its value only once and rejects conflicting options: a circle radius, ellipse
 * radii and an extent exclude each other, and a radius must not contradict an ending shape already
 * set. Build checks that the inherited flag and at least two items are present, and rechecks the
 * shape against radii set earlier. It then creates the gradient, appends the extra items, and
 * applies the position and at most one size option.
 */
using System;

internal sealed class ShapeBuilder : ItemCollection2
{
	/// <summary>
	/// Stays null until SetShapeOption runs, and a second call throws.
	/// </summary>
	private Nullable<PositionValue> position;

	/// <summary>
	/// The enum's default value counts as "not set yet".
	/// </summary>
	private RadialGradientValue.EndingShapeType endingShape;

	private Nullable<CssLength2> circleRadius;

	private Nullable<DimensionPair> ellipseRadii;

	private Nullable<RadialGradientValue.Extent> extent;

	public ShapeBuilder()
		: base()
	{
	}

	internal RadialGradientValue.EndingShapeType EndingShapeType()
	{
		return endingShape;
	}

	internal void SetShapeOption(PositionValue option)
	{
		if (position.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678481113), (object)option.ToString(), (object)position.Value.ToString()));
		}
		position = new Nullable<PositionValue>(option);
	}

	internal void SetEndingShape(RadialGradientValue.EndingShapeType shape)
	{
		// The shape can be set only while it still holds the default, so a second call throws even
		// with the same shape.
		if (endingShape == default(RadialGradientValue.EndingShapeType))
		{
			endingShape = shape;
			return;
		}
		throw new InvalidOperationException(string.Format(StringTable.Lookup(678481021), (object)shape.ToString(), (object)endingShape.ToString()));
	}

	public void SetCircleRadius(CssLength2 radius)
	{
		if (circleRadius.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478743), (object)circleRadius.Value));
		}
		if (ellipseRadii.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478634), (object)ellipseRadii.Value));
		}
		if (extent.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478719), (object)extent.Value));
		}
		// A circle radius is refused once the shape is Ellipse. If the shape is set after the
		// radius, Build catches the mismatch instead.
		if (endingShape == RadialGradientValue.EndingShapeType.Ellipse)
		{
			throw new InvalidOperationException(StringTable.Lookup(678478467));
		}
		circleRadius = new Nullable<CssLength2>(radius);
	}

	public void SetEllipseRadii(CssLength2 horizontal, CssLength2 vertical)
	{
		if (ellipseRadii.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478374), (object)ellipseRadii.Value));
		}
		if (circleRadius.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478456), (object)circleRadius.Value));
		}
		if (extent.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478221), (object)extent.Value));
		}
		// The same shape check applies, mirrored: ellipse radii are refused once the shape is
		// Circle.
		if (endingShape == RadialGradientValue.EndingShapeType.Circle)
		{
			throw new InvalidOperationException(StringTable.Lookup(678478288));
		}
		ellipseRadii = new Nullable<DimensionPair>(DimensionPair.Create(horizontal, vertical));
	}

	public void SetExtent(RadialGradientValue.Extent value)
	{
		if (extent.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678478156), (object)extent.Value));
		}
		if (circleRadius.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678477957), (object)circleRadius.Value));
		}
		if (ellipseRadii.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678477865), (object)ellipseRadii.Value));
		}
		extent = new Nullable<RadialGradientValue.Extent>(value);
	}

	internal RadialGradientValue Build()
	{
		if (!optionalFlag.HasValue)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678477948), Array.Empty<object>()));
		}
		// Create needs two items, so a single item fails here and reports a count of 1.
		if (items.Count < 2)
		{
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678479757), (object)items.Count));
		}
		// SetEndingShape does not look at radii, so a radius set before the shape can conflict;
		// for example, SetEllipseRadii followed by SetEndingShape(Circle) throws here.
		if (endingShape == RadialGradientValue.EndingShapeType.Circle && ellipseRadii.HasValue)
		{
			string format = StringTable.Lookup(678479627);
			DimensionPair valueOrDefault = ellipseRadii.Value;
			throw new InvalidOperationException(string.Format(format, (object)valueOrDefault.ToString()));
		}
		if (endingShape == RadialGradientValue.EndingShapeType.Ellipse && circleRadius.HasValue)
		{
			string format2 = StringTable.Lookup(678479527);
			CssLength2 valueOrDefault2 = circleRadius.Value;
			throw new InvalidOperationException(string.Format(format2, (object)valueOrDefault2.ToString()));
		}
		// The first two items go to Create, and any further items are appended in order.
		RadialGradientValue gradient = RadialGradientValue.Create(optionalFlag.Value, endingShape, items[0], items[1]);
		if (items.Count > 2)
		{
			for (int num = 2; num < items.Count; num++)
			{
				gradient.Append(items[num]);
			}
		}
		if (position.HasValue)
		{
			gradient.Apply(position.Value);
		}
		// The setters keep extent, circle radius and ellipse radii mutually exclusive, so at most
		// one of these Apply calls runs.
		if (extent.HasValue)
		{
			gradient.Apply(extent.Value);
		}
		else if (circleRadius.HasValue)
		{
			gradient.Apply(circleRadius.Value);
		}
		else if (ellipseRadii.HasValue)
		{
			gradient.Apply(ellipseRadii.Value);
		}
		return gradient;
	}
}
