/// <summary>
/// Defines <see cref="FlipYTransform" />
/// </summary>
[Tag]
internal sealed class FlipYTransform : FactoryBase
{
    /// <summary>
    /// Supplies a y-flip matrix (1, 0, 0, -1) without translation, and wraps coordinates into
    /// points unchanged.
    /// </summary>
    public PaperSettings CreatePoint(float x, float y)
    {
        return new PaperSettings(x, y);
    }

    public TransformMatrix GetMatrix()
    {
        return new TransformMatrix(1f, 0f, 0f, -1f, 0f, 0f);
    }
}
