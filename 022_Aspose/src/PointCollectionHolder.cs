/// <summary>
/// RasterEffectBase subclass declaring a private PointF array that the constructor leaves null.
/// </summary>
internal sealed class PointCollectionHolder : RasterEffectBase
{
    private Aspose.PSD.PointF[] points;

    public PointCollectionHolder()
    {
    }
}
