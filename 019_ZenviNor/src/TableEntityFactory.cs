/// <summary>
/// Supplies a new CadTableEntity each time a CAD entity is requested.
/// </summary>
internal sealed class TableEntityFactory : ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.AcadTable.CadTableEntity();
    }
}
