/// <summary>
/// Applies a transform to a float array, given an order predicate and a curve filter.
/// </summary>
internal interface IFloatTransformer
{
	void Transform(float[] m, FloatArrayPredicate order, CurveFilter cf);
}
