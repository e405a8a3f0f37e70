/// <summary>
/// Pairs two colours, and every operation applies to both members in the same way.
/// </summary>
internal struct PointPair2 : IPositioned<PointPair2>, IArithmetic<PointPair2>
{
	public ColorRgba First;

	public ColorRgba Second;

	public PointPair2(ColorRgba first, ColorRgba second)
	{
		First = first;
		Second = second;
	}

	/// <summary>
	/// The Position
	/// </summary>
	ColorRgba IPositioned<PointPair2>.Position
	{
		get
		{
			return First;
		}
		set
		{
			First = value;
		}
	}

	/// <summary>
	/// Blends both members of the pair
	/// </summary>
	/// <param name="lhs">The Lhs</param>
	/// <param name="rhs">The Rhs</param>
	/// <param name="amount">The amount</param>
	/// <returns>The blended pair</returns>
	public PointPair2 Blend(PointPair2 lhs, PointPair2 rhs, Vector33 amount)
	{
		// Each member interpolates between the matching members of lhs and rhs.
		ColorRgba dim = First.Interpolate(lhs.First, rhs.First, amount);
		ColorRgba dim2 = Second.Interpolate(lhs.Second, rhs.Second, amount);
		return new PointPair2(dim, dim2);
	}

	/// <summary>
	/// Combines both members of the pair with another pair
	/// </summary>
	/// <param name="other">Other instance</param>
	/// <param name="scale">Scale value</param>
	/// <returns>PointPair2 instance</returns>
	public PointPair2 Scale(PointPair2 other, float scale)
	{
		// Each member is blended toward the member in the same slot of the other pair by the same
		// scale.
		ColorRgba dim = First.Lerp(other.First, scale);
		ColorRgba dim2 = Second.Lerp(other.Second, scale);
		return new PointPair2(dim, dim2);
	}

	/// <summary>
	/// Multiplies both members of the pair
	/// </summary>
	/// <param name="factor">Factor value</param>
	/// <returns>PointPair2 instance</returns>
	public PointPair2 Multiply(float factor)
	{
		// Scales both colours by the same factor.
		ColorRgba dim = First.ScaleComponents(factor);
		ColorRgba dim2 = Second.ScaleComponents(factor);
		return new PointPair2(dim, dim2);
	}
}
