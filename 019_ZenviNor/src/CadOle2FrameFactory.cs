/*
 * Returns a fresh CadOle2Frame instance on every GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadOle2FrameFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadOle2Frame();
    }
}
