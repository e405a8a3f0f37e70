/// <summary>
/// Defines <see cref="Rotate270Transform2" />
/// </summary>
[Tag]
internal sealed class Rotate270Transform2 : FactoryBase
{
    /// <summary>
    /// Swaps x and y when creating points, and builds a y-flip matrix on which bons is called with
    /// 270.
    /// </summary>
    public PaperSettings CreateSwappedPoint(float x, float y)
    {
        return new PaperSettings(y, x);
    }

    public TransformMatrix GetMatrix()
    {
        TransformMatrix matrix = new TransformMatrix(1f, 0f, 0f, -1f, 0f, 0f);
        matrix.bons(270f);
        return matrix;
    }
}
