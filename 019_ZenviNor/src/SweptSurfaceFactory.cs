/*
 * Supplies a new CadSweptSurface instance each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SweptSurfaceFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadSweptSurface();
    }
}
