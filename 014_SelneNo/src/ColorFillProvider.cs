/// <summary>
/// Provides a color fill layer covering the whole image.
/// </summary>
internal sealed class ColorFillProvider : ImageFactoryBase
{
    public ColorFillProvider()
    {
    }

    /// <summary>
    /// Builds a color fill brush whose bounds run from the origin to the image width and height,
    /// adds it as a layer and returns it.
    /// </summary>
    public override PsdLayer Measure(PsdImage2 image)
    {
        FillBrush brush = FillBrush.Create(FillKind.Color);
        brush.SetTop(0);
        brush.SetLeft(0);
        brush.SetBottom(image.Height);
        brush.SetRight(image.Width);
        // Compose runs only when no layout exists yet, so repeated calls add layers to one layout.
        if (this.GetLayout() == null)
            this.Compose(image);
        this.GetLayout().AddLayer(brush);
        return brush;
    }

    public override void Arrange(PsdImage2 image)
    {
        this.Compose(image);
    }

    public override void Render(PsdImage2 image)
    {
        this.Reset();
    }
}
