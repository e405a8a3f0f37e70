/// <summary>
/// Holds a straight-line colour ramp as an intercept and slope, so the colour at position p is
/// intercept + slope * p. For example, value 0 at 2 and value 1 at 4 give slope 0.5 and intercept
/// -1.
/// </summary>
internal sealed class LinearMapping
{
	private readonly FloatColor intercept;

	private readonly FloatColor slope;

	private readonly float start;

	private readonly float end;

	public LinearMapping(FloatColor startValue, float startPosition, FloatColor endValue, float endPosition)
	{
		start = startPosition;
		end = endPosition;
		float num = endPosition - startPosition;
		FloatColor left = (endValue - startValue) / num;
		// The intercept is found by stepping back from the start value to position zero along the
		// slope.
		FloatColor right = startValue - left * startPosition;
		intercept = right;
		slope = left;
	}

	public FloatColor GetIntercept()
	{
		return intercept;
	}

	public FloatColor GetSlope()
	{
		return slope;
	}

	public float GetStart()
	{
		return start;
	}

	public float GetEnd()
	{
		return end;
	}
}
