/// <summary>
/// Applies a unit scale to a tensor.
/// </summary>
internal sealed class ScalingFilter : IVectorTransform
{
    public ScalingFilter()
    {
    }

    /// <summary>
    /// Always scales by 1, so only the Scale call's own effect on the tensor applies.
    /// </summary>
    public Tensor<float> Transform(Tensor<float> width, IVectorMath perspective)
    {
        return perspective.Scale(width, 1f);
    }
}
