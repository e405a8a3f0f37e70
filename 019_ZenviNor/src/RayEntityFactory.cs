/*
 * Entity provider that returns a new CadRay on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RayEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadRay();
    }
}
