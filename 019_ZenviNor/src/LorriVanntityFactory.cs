/*
 * Returns a new CadVertexBase on every GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class LorriVanntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadVertexBase();
    }
}
