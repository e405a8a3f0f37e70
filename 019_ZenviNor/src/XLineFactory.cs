/*
 * Supplies a new CadXLine each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class XLineFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity() => new CadXLine();
}
