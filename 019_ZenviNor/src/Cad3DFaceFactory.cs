/// <summary>
/// Supplies a new, empty Cad3DFace each time an entity is requested.
/// </summary>
internal sealed class Cad3DFaceFactory:ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace();
    }
}
