using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates raster image definition objects.
/// </summary>
internal sealed class RasterImageDefFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadRasterImageDef();
    }
}
