/*
 * Supplies a new CadAttDef object each time a CAD entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;

internal sealed class AttDefEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadAttDef();
    }
}
