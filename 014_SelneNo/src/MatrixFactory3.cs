[Tag]
internal sealed class MatrixFactory3 : FactoryBase
{
    /// <summary>
    /// Creates paper settings from the specified coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate.</param>
    /// <param name="y">The y-coordinate.</param>
    public PaperSettings CreatePoint(float x, float y) { return new PaperSettings(x, y); }
    /// <summary>
    /// Ones on the diagonal and zero translation, so applying it leaves points unchanged.
    /// </summary>
    public TransformMatrix CreateIdentityMatrix() { return new TransformMatrix(1f, 0f, 0f, 1f, 0f, 0f); }
}
