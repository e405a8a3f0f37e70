    /// <summary>
    /// Measure adds a color fill layer spanning the whole image, from 0,0 to its width and height,
    /// and returns it; Arrange appends a new layer.
    /// </summary>
    internal sealed class ColorImageFactory : ImageFactoryBase
    {
        public override PsdLayer Measure(PsdImage2 image)
        {
            FillBrush layer = FillBrush.Create(FillKind.Color);
            layer.SetTop(0);
            layer.SetLeft(0);
            layer.SetBottom(image.Height);
            layer.SetRight(image.Width);
            image.AddLayer(layer);
            return layer;
        }

        public override void Arrange(PsdImage2 image)
        {
            image.AddNewLayer();
        }
    }
