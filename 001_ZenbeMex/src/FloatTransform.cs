/// <summary>
/// Vector transform that returns the given math object's Normalize of the input tensor.
/// </summary>
internal sealed class FloatTransform : IVectorTransform
{
	public FloatTransform()
	{
	}

	public Tensor<float> Transform(Tensor<float> value, IVectorMath math)
	{
		return math.Normalize(value);
	}
}
