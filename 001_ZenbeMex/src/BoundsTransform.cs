using System.Drawing;

/// <summary>
/// Transforms the bounds of a shape.
/// </summary>
internal abstract class BoundsTransform
{
    /// <summary>
    /// Apply the shape offset transformation.
    /// </summary>
    /// <param name="rect">The shape rect to transform.</param>
    /// <param name="scale">The scale value.</param>
    /// <returns>The transformed rect.</returns>
    public abstract RectangleF AdjustBounds(System.Drawing.RectangleF rect, float scale);

    /// <summary>
    /// Only derived transforms can be created; each supplies its own AdjustBounds.
    /// </summary>
    protected BoundsTransform()
    {
    }
}
