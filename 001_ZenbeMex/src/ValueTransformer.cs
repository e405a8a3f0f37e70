/// <summary>
/// Applies the transform by returning matrix.belj(value) for the given value.
/// </summary>
internal sealed class ValueTransformer : ITransformer
{
	public Matrix2<float> Apply(Matrix2<float> value, Matrix matrix)
	{
		return matrix.belj(value);
	}
}
