/*
 * Returns a new CadMultiLine on each call to GetCadEntity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MultiLineFactory : ICadEntityProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        return new CadMultiLine();
    }
}
