/*
 * Hands out a new Cad2DVertex on every GetCadEntity call through ICadEntityProvider.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class CadEntityVertexFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new Cad2DVertex();
    }
}
