/// <summary>
/// Returns a new CadJoggedDimension on each call to GetCadEntity.
/// </summary>
internal sealed class JoggedDimensionFactory : ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadJoggedDimension();
    }
}
