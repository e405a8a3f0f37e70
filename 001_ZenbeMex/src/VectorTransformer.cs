/// <summary>
/// Transforms a float point by handing it to the matrix's belo method.
/// </summary>
internal sealed class VectorTransformer : ITransformer
{
    public VectorTransformer()
    {
    }

    public Matrix2<float> TransformPoint(Matrix2<float> point, Matrix matrix)
    {
        return matrix.belo(point);
    }
}
