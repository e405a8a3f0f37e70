/*
 * Describes a view from eye, target and up vectors plus four floats that CreateBase passes to
 * Matrix42.OrthoOffCenter. CreateFromView derives all of these from a DrawingGroup's bounds, so
 * the group fits the requested aspect ratio. Its depth planes lie one radius on either side of the
 * target.
 */
using System;

[Serializable]
internal sealed class CurveSegment2 : SegmentDescriptor
{
	public float LowerBound;

	public float UpperBound;

	public float OriginX;

	public float OriginY;

	public CurveSegment2(Vector33 eye, Vector33 target, Vector33 up, float originX, float originY, float lowerBound, float upperBound)
		: base(eye, target, up)
	{
		OriginX = originX;
		OriginY = originY;
		LowerBound = lowerBound;
		UpperBound = upperBound;
	}

	public override Matrix42 CreateBase()
	{
		return Matrix42.OrthoOffCenter(OriginX, OriginY, LowerBound, UpperBound);
	}

	public static CurveSegment2 CreateFromView(DrawingGroup group, float aspectRatio)
	{
		BoundingBox2 bounds = group.GetBounds();
		float radius = bounds.GetRadius();
		// Degenerate bounds get a radius of 1, which keeps the near-to-far range non-empty.
		if (radius < float.Epsilon)
		{
			radius = 1f;
		}
		bounds = group.GetBounds();
		Vector33 eye = bounds.GetCenter() + 1.01f * radius * Vector33.UnitZ();
		bounds = group.GetBounds();
		Vector33 target = bounds.GetCenter();
		float width;
		float height;
		Vector33 up = Vector33.UnitY();
		bounds = group.GetBounds();
		float deltaX = bounds.GetDeltaX();
		bounds = group.GetBounds();
		// The wider dimension is kept and the other is stretched to match the ratio. For bounds 4
		// by 2 at ratio 1.5, 2 > 1.5, so width is 4 and height is about 2.67.
		if (deltaX / bounds.GetDeltaY() > aspectRatio)
		{
			bounds = group.GetBounds();
			width = bounds.GetDeltaX();
			bounds = group.GetBounds();
			height = bounds.GetDeltaX() / aspectRatio;
		}
		else
		{
			bounds = group.GetBounds();
			height = bounds.GetDeltaY();
			bounds = group.GetBounds();
			width = bounds.GetDeltaY() * aspectRatio;
		}
		float distance = (eye - target).Length();
		float nearPlane = distance - radius;
		float farPlane = distance + radius;
		return new CurveSegment2(eye, target, up, width, height, nearPlane, farPlane);
	}
}
