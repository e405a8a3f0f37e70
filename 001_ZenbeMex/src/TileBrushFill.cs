/// <summary>
/// Value node that evaluates to a tiled texture brush over its image bytes, with the context's
/// transform applied.
/// </summary>
internal class TileBrushFill : ValueNodeBase
{
    private readonly byte[] imageData;

    public TileBrushFill(byte[] imageData)
    {
        this.imageData = imageData;
    }

    public override AnchorResult Evaluate(TextLayoutContext context)
    {
        // A new brush is built on every Evaluate call.
        TextureBrush brush = new TextureBrush(this.imageData, System.Drawing.Drawing2D.WrapMode.Tile);
        brush.SetTransform(context.GetTransform());
        return brush;
    }
}
