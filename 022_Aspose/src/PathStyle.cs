/*
 * A RasterEffectBase subtype that holds a single GraphicsPath field.
 */
using Aspose.PSD;
internal sealed class PathStyle: RasterEffectBase
{
    private GraphicsPath path;
    public PathStyle()
    {
    }
}
