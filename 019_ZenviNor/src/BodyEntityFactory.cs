/*
 * Supplies a new, empty CadBody each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BodyEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadBody();
    }
}
