/*
 * Supplies a base object by creating a new CadAcDbRadDimLrgObjectContextData on each call; nothing
 * is shared between calls.
 */
using ZenviNor.FileFormats.Adc;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class RadialDimensionLargeFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject
    GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbRadDimLrgObjectContextData();
    }
}
