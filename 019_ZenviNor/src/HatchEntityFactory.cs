/// <summary>
/// Supplies a new, empty CadHatch entity on each request.
/// </summary>
internal sealed class HatchEntityFactory : ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch();
    }
}
