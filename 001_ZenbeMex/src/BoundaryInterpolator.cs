/// <summary>
/// Picks or extrapolates between two floats: Fold keeps start, Spread keeps end, and Shift and
/// Stretch double the span; start 1 and end 3 give 5 and 4.
/// </summary>
internal sealed class BoundaryInterpolator : ScaleOperation
{
	public BoundaryInterpolator(bool flag) : base(flag)
	{
	}

	protected override float Fold(float start, float end)
	{
		return start;
	}

	protected override float Spread(float start, float end)
	{
		return end;
	}

	protected override float Shift(float start, float end)
	{
		return start + (end - start) * 2.0f;
	}

	protected override float Stretch(float start, float end)
	{
		return (end - start) * 2.0f;
	}
}
