using System.Drawing.Drawing2D;

internal class TextureFill2 : PriorityItemBase
{
    private readonly byte[] image;

    public TextureFill2(byte[] image)
    {
        this.image = image;
    }

    /// <summary>
    /// Creates the image brush.
    /// </summary>
    /// <param name="context">The drawing context.</param>
    /// <returns></returns>
    public override Brush2 BuildOutput(DrawingContext2 context)
    {
        ElementNode5 brush = new ElementNode5(image, WrapMode.Tile);
        brush.SetTransform(context.GetPageMatrix());
        return brush;
    }
}
