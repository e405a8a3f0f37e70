/// <summary>
/// Raster codec over a given image, passing the id and the ownership flag straight to its base.
/// </summary>
internal sealed class RasterImageWrapper : RasterImageCodecBase {
    internal RasterImageWrapper(int id, Aspose.PSD.RasterImage image, bool ownsImage) : base(id, image, ownsImage) {
    }
}
