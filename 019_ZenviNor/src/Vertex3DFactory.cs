/*
 * Implements ICadEntityProvider; each GetCadEntity call returns a new Cad3DVertex instance.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class Vertex3DFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new Cad3DVertex();
    }
}
