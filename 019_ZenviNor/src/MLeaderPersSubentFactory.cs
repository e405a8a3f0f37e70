internal sealed class MLeaderPersSubentFactory : IBaseObjectProvider
{
    /// <summary>
    /// Returns a new persistent sub-entity manager object on each call.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager();
    }
}
