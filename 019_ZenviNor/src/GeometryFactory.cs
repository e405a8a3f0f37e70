/// <summary>
/// Creates vectors and the flipping transform.
/// </summary>
/// <seealso cref="IVectorFactory" />
internal sealed class GeometryFactory : IVectorFactory
{
    #region Implementation of IVectorFactory

    /// <summary>
    /// Creates a vector from the coordinates.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <returns>The <see cref="ToleranceValue"/>.</returns>
    public ToleranceValue CreateVector(float x, float y)
    {
        return new ToleranceValue(x, y);
    }

    /// <summary>
    /// Gets the transform that flips the y axis.
    /// </summary>
    /// <returns>The <see cref="Transform2"/>.</returns>
    public Transform2 GetBounds()
    {
        // This matrix keeps x and negates y, with no translation.
        return new Transform2(1d, 0d, 0d, -1d, 0d, 0d);
    }

    #endregion
}
