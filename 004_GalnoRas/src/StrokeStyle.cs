/*
 * Holds stroke settings for a path taken from a PathBuilder. Whether the path is closed is fixed
 * at construction. Width, start and end caps, line join and miter limit can be changed later.
 * Width starts at 0 and the miter limit at 10, and the caps and join start at their zero values,
 * Flat and Miter.
 */
using System.Drawing.Drawing2D;

internal sealed class StrokeStyle
	: ScaledSourceBase
{
	private readonly PathBuilder source;
	private readonly bool closed;
	private float strokeWidth = 0f;
	private LineCap startCap;
	private LineCap endCap;
	private LineJoin lineJoin;
	private float miterLimit = 10f;

	public StrokeStyle(PathBuilder a, bool b)
		: base(default(RenderTarget))
	{
		source = a;
		closed = b;
	}

	internal PathBuilder GetSource2()
	{
		return source;
	}

	internal void SetStrokeWidth(float a)
	{
		strokeWidth = a;
	}

	internal float GetStrokeWidth()
	{
		return strokeWidth;
	}

	internal bool IsClosed()
	{
		return closed;
	}

	internal LineCap GetStartCap()
	{
		return startCap;
	}

	internal void SetStartCap(LineCap a)
	{
		startCap = a;
	}

	internal LineCap GetEndCap()
	{
		return endCap;
	}

	internal void SetEndCap(LineCap a)
	{
		endCap = a;
	}

	internal LineJoin GetLineJoin()
	{
		return lineJoin;
	}

	internal void SetLineJoin(LineJoin a)
	{
		lineJoin = a;
	}

	internal float GetMiterLimit()
	{
		return miterLimit;
	}

	internal void SetMiterLimit(float a)
	{
		miterLimit = a;
	}

}
