/*
 * Supplies a new CadSection each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SectionFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity() => new CadSection();
}
