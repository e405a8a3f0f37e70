/// <summary>
/// Supplies a separate new CadTolerance entity on every GetCadEntity call.
/// </summary>
internal sealed class CadToleranceFactory : ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadTolerance();
    }
}
