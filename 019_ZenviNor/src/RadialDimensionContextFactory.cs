/*
 * Supplies a new CadAcDbRadDimObjectContextData object each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class RadialDimensionContextFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbRadDimObjectContextData();
    }
}
