/*
 * Supplies a new CadText entity on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadTextFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadText();
    }
}
