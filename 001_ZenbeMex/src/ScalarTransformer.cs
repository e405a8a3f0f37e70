/// <summary>
/// Returns the sum of the input tensor, computed by the supplied math.
/// </summary>
internal sealed class ScalarTransformer : IVectorTransform
{
    public ScalarTransformer()
    {
    }
    public Tensor<float> Transform(Tensor<float> d, IVectorMath e)
    {
        return e.Sum(d);
    }
}
