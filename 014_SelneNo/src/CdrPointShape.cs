using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// Represents a brush operation that holds an additional point.
/// </summary>
internal sealed class CdrPointShape : BrushOperationBase
{
    /// <summary>
    /// The point.
    /// </summary>
    private PointD point;

    /// <summary>
    /// Gets the point.
    /// </summary>
    /// <returns>The point.</returns>
    public PointD GetPoint()
    {
        return this.point;
    }

    /// <summary>
    /// Sets the point.
    /// </summary>
    /// <param name="value">The PointD value.</param>
    public void SetPoint(PointD value)
    {
        this.point = value;
    }

    /// <summary>
    /// Position and the extra point take the same matrix, so they stay in the same space.
    /// </summary>
    public override void ApplyRecord(TransformMatrix matrix)
    {
        this.position.Transform(matrix);

        this.point.Transform(matrix);
    }

    /// <summary>
    /// The clone carries both the position and the extra point.
    /// </summary>
    public override BrushOperationBase Clone()
    {
        CdrPointShape shape = new CdrPointShape();
        shape.SetPosition(this.GetPosition());
        shape.SetPoint(this.GetPoint());
        return shape;
    }
}
