/// <summary>
/// Measure returns a PsdImage2's last layer. When the image has no layers, it first calls Arrange,
/// which adds one color-fill layer covering the whole image, so Measure has a layer to return.
/// </summary>
internal sealed class DefaultLayerProvider : ImageFactoryBase
{
    public override PsdLayer Measure(PsdImage2 node)
    {
        if (node.GetLayers().Length == 0)
        {
            this.Arrange(node);
        }

        return node.GetLayers()[node.GetLayers().Length - 1];
    }

    public override void Arrange(PsdImage2 node)
    {
        FillBrush transform = FillBrush.Create(FillKind.Color);
        transform.SetTop(0);
        transform.SetLeft(0);
        transform.SetBottom(node.Height);
        transform.SetRight(node.Width);
        node.AddLayer(transform);
    }
}
