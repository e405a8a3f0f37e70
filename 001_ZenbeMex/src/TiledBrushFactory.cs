using System.Drawing.Drawing2D;

/// <summary>
/// Creates a tiled fill from serialized data.
/// </summary>
internal class TiledBrushFactory : BaseRuleHandler
{
    private readonly byte[] data;

    /// <summary>
    /// Initializes the factory.
    /// </summary>
    public TiledBrushFactory(byte[] d)
    {
        data = d;
    }

    /// <summary>
    /// Creates the fill and applies the transform of the context.
    /// </summary>
    public override FillSource2 ApplyTo(TextRenderContext d)
    {
        // Tile mode repeats the image over the filled area instead of drawing it once.
        BrushTarget brush = new BrushTarget(data, WrapMode.Tile);
        // The context transform is applied per call, so one factory serves contexts with different
        // transforms.
        brush.ApplyTransform(d.GetTransform2());
        return brush;
    }
}
