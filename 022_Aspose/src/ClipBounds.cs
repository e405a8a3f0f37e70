/// <summary>
/// Raster effect that stores a clip rectangle and separate horizontal and vertical scale factors.
/// </summary>
internal sealed class ClipBounds : RasterEffectBase
{
	private Aspose.PSD.RectangleF clipRectangle;

	private float scaleX;

	private float scaleY;

	public ClipBounds()
	{
	}
}
