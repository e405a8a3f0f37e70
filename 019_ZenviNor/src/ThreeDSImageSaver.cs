/// <summary>
/// Exports 3DS images by wrapping them in a winding-fill renderer and passing it to the base
/// class's page rendering. Any other image type is rejected with an ArgumentException.
/// </summary>
internal sealed class ThreeDSImageSaver : VectorImageExporter {
    /// <summary>
    /// Reports the only image type that Export accepts.
    /// </summary>
    public override System.Type GetImageType() {
        return typeof(ZenviNor.FileFormats.ThreeDS.ThreeDSImage);
    }

    public override void Export(ZenviNor.Image image, System.IO.Stream stream, ZenviNor.ImageOptions.ImageOptionsBase options, ZenviNor.Rectangle bounds) {
        if (image is ZenviNor.FileFormats.ThreeDS.ThreeDSImage) {
            ThreeDsDrawingRenderer renderer = new ThreeDsDrawingRenderer((ZenviNor.FileFormats.ThreeDS.ThreeDSImage)image, FillMode.Winding);
            RenderPages(image, renderer, stream, options, bounds);
            return;
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-923314817));
    }
}
