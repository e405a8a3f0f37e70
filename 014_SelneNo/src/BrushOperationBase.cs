using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Base class for operations that hold a current position.
/// </summary>
internal abstract class BrushOperationBase
{
    /// <summary>
    /// Derived operations use this field directly, and the accessors below expose it to other code.
    /// </summary>
    protected PointD position;

    /// <summary>
    /// Applies the operation with the specified transform.
    /// </summary>
    /// <param name="transform">The transform.</param>
    public abstract void ApplyRecord(TransformMatrix transform);

    /// <summary>
    /// Gets a copy of the operation.
    /// </summary>
    /// <returns></returns>
    public abstract BrushOperationBase Clone();

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns></returns>
    public PointD GetPosition()
    {
        // Returns the position as currently stored. Later changes go through SetPosition or
        // derived classes.
        var current = this.position;
        return current;
    }

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="position">The position.</param>
    public void SetPosition(PointD position)
    {
        this.position = position;
    }
}
