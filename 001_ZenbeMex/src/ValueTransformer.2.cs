/// <summary>
/// Transforms a tensor by squaring it with the supplied vector math.
/// </summary>
internal sealed class ValueTransformer : IVectorTransform
{
	/// <summary>
	/// Returns the square of the tensor as computed by the vector math.
	/// </summary>
	public Tensor<float> Transform(Tensor<float> tensor, IVectorMath math)
	{
		// Squares the tensor using the vector math passed in by the caller.
		return (math.Square(tensor));
	}
}
