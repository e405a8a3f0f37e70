/*
 * Provides a new CadSpatialFilter object on each GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SpatialFilterFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadSpatialFilter();
    }
}
