/*
 * Provider whose GetBaseObject returns a new CadAcDbMLeaderObjectContextData on each call and
 * keeps no state.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class MLeaderContextDataFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbMLeaderObjectContextData();
    }
}
