/*
 * Returns the tensor negated by the supplied vector math.
 */
#nullable disable
internal sealed class FloatTransformer2 : IVectorTransform2
{
  public Tensor<float> Transform(Tensor<float> value, IVectorMath math) => math.Negate(value);
}
