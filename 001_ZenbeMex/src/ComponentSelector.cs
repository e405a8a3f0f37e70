/// <summary>
/// Accepts a component index from 0 to 3, throwing otherwise, and transforms a tensor by passing it
/// with that index to math.Shift.
/// </summary>
internal sealed class ComponentSelector : IVectorTransform
{
	private readonly int component;

	internal ComponentSelector(int component)
	{
		if (component < 0 || component > 3)
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2076928910));
		}
		this.component = component;
	}

	public Tensor<float> Transform(Tensor<float> input, IVectorMath math)
	{
		return math.Shift(input, component);
	}
}
