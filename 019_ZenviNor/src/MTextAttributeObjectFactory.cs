/// <summary>
/// Returns a newly constructed CadAcDbMTextAttributeObjectContextData each time an
/// IBaseObjectProvider caller asks for a base object.
/// </summary>
internal sealed class MTextAttributeObjectFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextAttributeObjectContextData();
    }
}
