using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;

internal sealed class AssocPersSubentManagerFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcDbAssocPersSubentManager();
    }
}
