/*
 * GetCadEntity builds a new CadViewport on every call, so no two callers share one.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadViewportFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadViewport();
    }
}
