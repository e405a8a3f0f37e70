/*
 * Gives out a new CadMLeader on every GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MLeaderEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadMLeader();
    }
}
