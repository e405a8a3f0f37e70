/*
 * Produces a new CadWipeout on each GetCadEntity call for CadEntityBase consumers.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;

/// <summary>
/// Creates wipeout entities
/// </summary>
internal sealed class WipeoutEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadWipeout();
    }
}
