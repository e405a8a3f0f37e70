/*
 * Hands out a new CadAcDbAssocNetwork on every GetBaseObject call through IBaseObjectProvider.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;

internal sealed class CadAcDbAssocNetworkFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbAssocNetwork();
    }
}
