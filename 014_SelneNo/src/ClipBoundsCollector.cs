/*
 * Walks a scene tree as a visitor and folds every coordinate, size, stroke width and rectangle
 * edge it meets into one running minimum and maximum, with x and y values mixed in the same range.
 * Restart clears the range and starts the walk; callers then read MinValue and MaxValue, which
 * hold meaning only while HasValue is true. Clip geometry and path-gradient paths are reached by
 * handing this visitor back to those nodes, so nested content adds to the same range.
 */
using System.Drawing;

internal sealed class ClipBoundsCollector : ElementVisitor
{
	private bool hasValue;

	private float maxValue;

	private float minValue;

	/// <summary>
	/// The reset must come before the walk, or values from an earlier tree would still bound the
	/// new result.
	/// </summary>
	public void Restart(SceneNode node)
	{
		minValue = 0f;
		maxValue = 0f;
		hasValue = false;
		node.__nd0648ff5de115ffec6462e08(this);
	}

	public override void AddPath(ShapeGroup2 group)
	{
		if (group.RenderTransform != null)
		{
			IncludeTransform(group.RenderTransform);
		}
		if (group.__n492edad64b08d0f47f83efdd() != null)
		{
			IncludeHyperlink(group.__n492edad64b08d0f47f83efdd());
		}
		if (group.Clip != null)
		{
			group.Clip.__nd0648ff5de115ffec6462e08(this);
		}
	}

	private void IncludeHyperlink(Hyperlink2 hyperlink)
	{
		IncludeRect(hyperlink.GetActiveRectangle());
	}

	private void IncludeValue(float value)
	{
		// The first value seeds both ends, so the initial zeros never widen the range; points
		// (3,-2) and (5,1) give min -2 and max 5.
		if (!HasValue())
		{
			hasValue = true;
			minValue = value;
			maxValue = value;
			return;
		}
		if (value < MinValue())
		{
			minValue = value;
		}
		if (value > MaxValue())
		{
			maxValue = value;
		}
	}

	public void IncludeRect(RectangleF rect)
	{
		// All four edges go into the same one-dimensional range, so a rectangle adds its smallest
		// and largest edge coordinate.
		IncludeValue(rect.Top);
		IncludeValue(rect.Left);
		IncludeValue(rect.Right);
		IncludeValue(rect.Bottom);
	}

	private static void IncludeTransform(TransformMatrix transform)
	{
	}

	public override void ApplyState(TextShape2 shape)
	{
		if (shape.Clip != null)
		{
			shape.Clip.__nd0648ff5de115ffec6462e08(this);
		}
		if (shape.RenderTransform != null)
		{
			IncludeTransform(shape.RenderTransform);
		}
		if (shape.Font != null)
		{
			IncludeFont(shape.Font);
		}
		IncludePoint(shape.Origin);
		IncludeSize(shape.Size);
	}

	private static void IncludeFont(FontSpec font)
	{
	}

	public override void AddClip(CompositeShape shape)
	{
		if (shape.RenderTransform != null)
		{
			IncludeTransform(shape.RenderTransform);
		}
		if (shape.GetPen() != null)
		{
			IncludeStroke(shape.GetPen());
		}
		if (shape.GetBrush() != null)
		{
			IncludeBrush(shape.GetBrush());
		}
		if (shape.Clip != null)
		{
			shape.Clip.__nd0648ff5de115ffec6462e08(this);
		}
	}

	private void IncludeBrush(BrushDescriptor brush)
	{
		// Brushes that are not TransformableBrush add nothing; of the rest only linear gradients
		// (their rectangle) and path gradients (center point and path) add values.
		TransformableBrush transformable = brush as TransformableBrush;
		if (transformable == null)
		{
			return;
		}
		IncludeTransform(transformable.GetTransform());
		switch (brush.GetBrushType())
		{
		case FillType.LinearGradient:
			IncludeRect(((LinearGradientFill)brush).GetRectangle());
			break;
		case FillType.PathGradient:
		{
			PathGradientBrushData gradient = (PathGradientBrushData)brush;
			IncludePoint(gradient.CenterPoint);
			gradient.Path.__nd0648ff5de115ffec6462e08(this);
			break;
		}
		}
	}

	private void IncludeStroke(StrokeStyle stroke)
	{
		// The stroke width counts as one more value in the range, alongside coordinates.
		IncludeValue(stroke.GetWidth());
	}

	public override void ApplyOperation(PolylineShape shape)
	{
		for (int i = 0; i < shape.Points.Count; i++)
		{
			IncludePoint(shape.Points[i]);
		}
	}

	private void IncludePoint(PointF point)
	{
		IncludeValue(point.X);
		IncludeValue(point.Y);
	}

	public override void ApplyFilter(BezierCurve2 curve)
	{
		IncludePoint(curve.Curve.ControlPoint1);
		IncludePoint(curve.Curve.ControlPoint2);
		IncludePoint(curve.Curve.EndPoint);
		IncludePoint(curve.Curve.StartPoint);
	}

	public override void ApplyStyle(PictureShape shape)
	{
		if (shape.Hyperlink != null)
		{
			IncludeHyperlink(shape.Hyperlink);
		}
		IncludePoint(shape.Origin);
		IncludeSize(shape.Size);
	}

	private void IncludeSize(SizeF size)
	{
		IncludeValue(size.Width);
		IncludeValue(size.Height);
	}

	public override void VisitBnf(OutlineAnchor anchor)
	{
		IncludePoint(anchor.Origin);
	}

	public override void __ncaf576cd9a22197037ff41aa(HeadingElement heading)
	{
		IncludePoint(heading.Origin);
	}

	public override void VisitCag(TextField field)
	{
		IncludePoint(field.Origin);
		IncludeSize(field.Size);
	}

	public override void __ne73242e30c3fff4d3cabf530(LabeledShape shape)
	{
		IncludePoint(shape.Origin);
		// Size here is a single float and is added as one value.
		IncludeValue(shape.Size);
	}

	public override void VisitAnt(DropDownField field)
	{
		IncludePoint(field.Origin);
	}

	public override bool ShouldDescendGr(TaggedNode node)
	{
		return true;
	}

	public float MaxValue()
	{
		return maxValue;
	}

	public float MinValue()
	{
		return minValue;
	}

	public bool HasValue()
	{
		return hasValue;
	}
}
