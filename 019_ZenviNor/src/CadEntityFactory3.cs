/*
 * Supplies a new, empty CadAttrib each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
internal sealed class CadEntityFactory3 : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadAttrib();
    }
}
