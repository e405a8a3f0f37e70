/*
 * Returns a new, empty CadAcDbAlDimObjectContextData on every call, with nothing cached or shared.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class AlDimContextFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbAlDimObjectContextData();
    }
}
