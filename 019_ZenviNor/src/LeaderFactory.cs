/*
 * Supplies a new CadLeader entity on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LeaderFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadLeader();
    }
}
