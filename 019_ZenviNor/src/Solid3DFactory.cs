using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates 3D solid entities.
/// </summary>
internal sealed class Solid3DFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new Cad3DSolid();
    }
}
