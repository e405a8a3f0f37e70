/// <summary>
/// Immutable bundle of a transform matrix, X and Y scale factors and a rotation, read back through
/// plain getters.
/// </summary>
internal sealed class IShapeOptions
{
    private readonly TransformMatrix matrix;
    private readonly float scaleX;
    private readonly float scaleY;
    private readonly float rotation;

    internal IShapeOptions(TransformMatrix matrix, float scaleX, float scaleY, float rotation)
    {
        this.matrix = matrix;
        this.scaleX = scaleX;
        this.scaleY = scaleY;
        this.rotation = rotation;
    }

    /// <summary>
    /// Default state is a new TransformMatrix, scale 1 on both axes and rotation 0.
    /// </summary>
    internal IShapeOptions() : this(new TransformMatrix(), 1, 1, 0)
    {
    }

    internal static IShapeOptions Identity()
    {
        // Builds a fresh instance on each call rather than sharing one.
        return new IShapeOptions();
    }

    internal TransformMatrix GetMatrix()
    {
        return matrix;
    }

    internal float GetScaleX()
    {
        return scaleX;
    }

    internal float GetScaleY()
    {
        return scaleY;
    }

    internal float GetRotation()
    {
        return rotation;
    }
}
