/*
 * Returns a new, empty CadRasterVariablesObject on every request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PlainObjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadRasterVariablesObject();
    }
}
