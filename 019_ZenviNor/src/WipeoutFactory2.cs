/*
 * Supplies a new CadWipeoutBase entity on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;

internal sealed class WipeoutFactory2 : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadWipeoutBase();
    }
}
