/*
 * Holds a list of OBJ vertex texture indices that starts empty. The getter returns the stored list
 * itself, and the setter replaces it with any value, null included.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Obj.VertexData.Index;

internal sealed class TextureIndexStore
{
    private List<ObjVertexTextureIndex> textureIndices = new List<ObjVertexTextureIndex>();

    public List<ObjVertexTextureIndex> GetTextureIndices()
    {
        return this.textureIndices;
    }

    public void SetTextureIndices(List<ObjVertexTextureIndex> value)
    {
        this.textureIndices = value;
    }
}
