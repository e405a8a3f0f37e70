/// <summary>
/// Creates a new CadAcDbDmDimObjectContextData on every GetBaseObject call.
/// </summary>
internal sealed class ContextDataFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbDmDimObjectContextData();
    }
}
