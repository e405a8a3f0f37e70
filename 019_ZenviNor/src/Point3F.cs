/// <summary>
/// Represents a point with three single precision coordinates.
/// </summary>
internal sealed class Point3F : ResultBase
{

    /// <summary>
    /// The x value.
    /// </summary>
    private readonly float x;

    /// <summary>
    /// The y value.
    /// </summary>
    private readonly float y;

    /// <summary>
    /// The z value.
    /// </summary>
    private readonly float z;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point3F"/> class.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <param name="y">The y value.</param>
    /// <param name="z">The z value.</param>
    public Point3F(float x, float y, float z) : base(ValueKind5.Point3D)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Gets the x value.
    /// </summary>
    /// <returns>The x.</returns>
    public float GetX()
    {
        return x;
    }

    /// <summary>
    /// Gets the y value.
    /// </summary>
    /// <returns>The y.</returns>
    public float GetY()
    {
        return y;
    }

    /// <summary>
    /// Gets the z value.
    /// </summary>
    /// <returns>The z.</returns>
    public float GetZ()
    {
        return z;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // The formatting uses the shared culture rather than the current thread culture, so the
        // decimal separator stays the same across machines.
        return string.Format(WeightedOwner.Culture, ResourceStrings2.GetString(-923578554), GetX(), GetY(), GetZ());
    }
}
