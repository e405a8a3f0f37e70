/// <summary>
/// Transforms a float tensor using vector math operations supplied by the caller.
/// </summary>
internal interface IVectorTransform
{
    Tensor<float> Transform(Tensor<float> vector, IVectorMath math);
}
