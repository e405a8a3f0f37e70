/*
 * Wraps a shape and, while wrapping is kept, replaces it with dash fragments. The fragments are
 * built from the stroke's dash style, cap and pattern captured at construction; otherwise the
 * shape passes through whole.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

internal sealed class DashedStroke : ShapeWrapper2
{
	private readonly DashStyle dashStyle;

	private readonly DashCap dashCap;

	private readonly float[] dashPattern;

	internal DashedStroke(DrawingShape shape, CollectOptions options)
		: base(shape, options)
	{
		// The stroke is read three times here, so the shape must have one.
		dashStyle = shape.GetStroke().GetDashStyle();
		dashCap = shape.GetStroke().GetDashCap();
		dashPattern = shape.GetStroke().GetDashPattern();
	}

	protected override void AddShapeFragments(List<DrawingShape> fragments, DrawingShape shape)
	{
		if (GetKeepWrapping())
		{
			DashedStrokeBuilder.Build(fragments, shape, dashStyle, dashCap, dashPattern);
		}
		else
		{
			fragments.Add(shape);
		}
	}

	/// <summary>
	/// Adds nothing to clipped for dashed strokes.
	/// </summary>
	protected override void ClipRegions(List<PathShape3> regions, List<PathShape3> clipped)
	{
	}
}
