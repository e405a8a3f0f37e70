/// <summary>
/// Reads and writes a vertex's four mesh vertex indexes as 16-bit values, always in the order 1 to
/// 4, and returns true from both directions.
/// </summary>
internal class MeshVertexIndexHandler : VertexHandler
{
    public override bool HasExtendedData()
    {
        GetVertex().MeshVertexIndex1 = new System.Nullable<short>(ReadShort());
        GetVertex().MeshVertexIndex2 = new System.Nullable<short>(ReadShort());
        GetVertex().MeshVertexIndex3 = new System.Nullable<short>(ReadShort());
        GetVertex().MeshVertexIndex4 = new System.Nullable<short>(ReadShort());
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        short num = 0;
        // An index left null is written as 0, and reading that record back sets 0, not null.
        reader.WriteSmallInt(GetVertex().MeshVertexIndex1 ?? num);
        reader.WriteSmallInt(GetVertex().MeshVertexIndex2 ?? num);
        reader.WriteSmallInt(GetVertex().MeshVertexIndex3 ?? num);
        reader.WriteSmallInt(GetVertex().MeshVertexIndex4 ?? num);
        return true;
    }
}
