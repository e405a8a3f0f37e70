/// <summary>
/// Transforms a float tensor by returning the inverse that the supplied vector math computes for
/// it.
/// </summary>
internal sealed class FloatTransformer : IVectorTransform2
{
    public FloatTransformer() 
    {
    }
    
    public Tensor<float> Transform(Tensor<float> p1, IVectorMath p2)
    {
        return p2.Invert(p1);
    }
}
