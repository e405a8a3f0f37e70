/// <summary>
/// Writes the vertex's four mesh vertex indices as small integers in order 1 to 4, writing 0 for
/// any index that is unset, and reports that extra data exists.
/// </summary>
internal class MeshVertexIndexWriter : CadVertexRecord
{
    protected override bool HasExtraData()
    {
        short? meshVertexIndex = vertex.MeshVertexIndex1;
        WriteSmallInt(meshVertexIndex.GetValueOrDefault());
        meshVertexIndex = vertex.MeshVertexIndex2;
        WriteSmallInt(meshVertexIndex.GetValueOrDefault());
        meshVertexIndex = vertex.MeshVertexIndex3;
        WriteSmallInt(meshVertexIndex.GetValueOrDefault());
        meshVertexIndex = vertex.MeshVertexIndex4;
        WriteSmallInt(meshVertexIndex.GetValueOrDefault());
        return true;
    }
}
