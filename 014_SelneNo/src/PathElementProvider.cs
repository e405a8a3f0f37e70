/// <summary>
/// Returns the last layer of a PSD image, first adding a color fill layer that spans the whole
/// canvas from (0,0) to (Width,Height) when the image has no layers.
/// </summary>
internal sealed class PathElementProvider : StackedElementWriter
{
    public override PsdLayer Find(PsdImage image)
    {
        if (image.GetLayers().Length == 0)
        {
            this.CreateDefaultLayer(image);
        }

        return image.GetLayers()[image.GetLayers().Length - 1];
    }

    public override void CreateDefaultLayer(PsdImage image)
    {
        FillLayer layer = FillLayer.CreateFromFillType(FillKind.Color);
        layer.SetTop(0);
        layer.SetLeft(0);
        layer.SetBottom(image.Height);
        layer.SetRight(image.Width);
        image.AddLayer(layer);
    }
}
