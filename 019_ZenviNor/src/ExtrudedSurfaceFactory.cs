/*
 * Provider whose GetCadEntity returns a new CadExtrudedSurface on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ExtrudedSurfaceFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadExtrudedSurface();
    }
}
