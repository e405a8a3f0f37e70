internal sealed class BitmapColorModeHandler : ColorModeBase {
    /// <summary>
    /// Color mode handler fixed to the Bitmap mode, passing 1 and the given loader to its base.
    /// </summary>
    public BitmapColorModeHandler(ILayerLoader loader) : base(Aspose.PSD.FileFormats.Psd.ColorModes.Bitmap, 1, loader) {
    }
}
