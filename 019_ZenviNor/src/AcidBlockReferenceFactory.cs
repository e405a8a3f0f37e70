/*
 * Supplies a new acid block reference entity each time a CAD entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AcidBlockReferenceFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadAcidBlockReferenceEntity();
    }
}
