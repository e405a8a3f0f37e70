/// <summary>
/// Walks a chain of CurveSegment objects, starting from the one an ElementNode3 gives via GetItems
/// and following GetLeftLink until it returns null. The bounds and GetCurrent getters all read the
/// current segment's sampler, and the changed checks compare its minima with the first control
/// point. segment starts null, so SetShapeData or AdvanceFrom must run before any other call.
/// </summary>
internal sealed class ShapeCursor
{
	private CurveSegment segment;

	public float GetBoundsLeft()
	{
		return segment.GetSampler().MinX();
	}

	public float GetBoundsTop()
	{
		return segment.GetSampler().MinY();
	}

	public float GetBoundsRight()
	{
		return segment.GetSampler().MaxX();
	}

	public float GetBoundsBottom()
	{
		return segment.GetSampler().MaxY();
	}

	public BoundingBox3 GetBoundsInfo()
	{
		return segment.GetSampler();
	}

	public ElementNode3 GetShapeData()
	{
		return GetResourceHandle().GetDomain();
	}

	public Vector22[] GetShapeParts()
	{
		return segment.GetControlPoints();
	}

	public CurveSegment GetResourceHandle()
	{
		return segment;
	}

	public Orientation2 GetOrientation()
	{
		// A non-Normal mode is returned as is; only Normal is refined by position, start checked
		// first, so a segment at both ends reports Reverse.
		Orientation2 result = (Orientation2)segment.GetMode();
		if (result != Orientation2.Normal)
		{
			return result;
		}
		if (segment.IsAtStart())
		{
			return Orientation2.Reverse;
		}
		if (segment.IsAtEnd())
		{
			return Orientation2.Mirror;
		}
		return Orientation2.Normal;
	}

	public float GetScale()
	{
		return segment.GetParameter();
	}

	public float GetCurrentLeft()
	{
		return segment.GetSampler().MinX();
	}

	public bool IsLeftChanged()
	{
		// Needs at least one control point, since it indexes element 0.
		return GetCurrentLeft() != GetShapeParts()[0].X;
	}

	public float GetCurrentTop()
	{
		return segment.GetSampler().MinY();
	}

	public bool IsTopChanged()
	{
		return GetCurrentTop() != GetShapeParts()[0].Y;
	}

	public void SetShapeData(ElementNode3 data)
	{
		segment = data.GetItems();
	}

	public bool Advance()
	{
		segment = segment.GetLeftLink();
		return segment != null;
	}

	public bool AdvanceFrom(ShapeCursor other)
	{
		segment = other.segment.GetLeftLink();
		return segment != null;
	}
}
