/*
 * Reads and writes the mesh fields of a DWG mesh entity through the inherited bit stream: version,
 * blend flag, subdivision level, vertices, face list, edges and edge crease values.
 * HasExtendedData fills the held CadMesh, and HasExtraData emits the same fields in the same
 * order, so the two must change together. OnEntityAssigned redirects both to another mesh.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MeshObjectHandler : CadEntityHandler2
{
    private CadMesh meshEntity;

    public MeshObjectHandler(CadMesh mesh, AcDbObjectType type, DimensionData data)
        : base(mesh, type, data)
    {
        meshEntity = mesh;
    }

    public override bool HasExtendedData()
    {
        meshEntity.VersionNumber = ReadShort();
        // The blend bit is stored as 0 or 1. On write, any non-zero value writes true.
        meshEntity.BlendCase = (short)(ReadBit() ? 1 : 0);
        meshEntity.SubdivisionLevelNumber = ReadInt();
        meshEntity.VertexCount = ReadInt();
        // Each count is read before its items, and the items are appended to the mesh's existing
        // lists.
        for (int i = 0; i < meshEntity.VertexCount; i++)
        {
            Cad3DPoint point3d = new Cad3DPoint();
            Read3DPointInto(point3d);
            meshEntity.Vertices.Add(point3d);
        }
        meshEntity.SizeOfFaceList = ReadInt();
        for (int i = 0; i < meshEntity.SizeOfFaceList; i++)
        {
            var indexValue = ReadInt();
            meshEntity.FaceListItems.Add(indexValue);
        }
        meshEntity.EdgeCount = ReadInt();
        // Each edge holds two vertex indices, so an EdgeCount of 3 reads 6 integers into
        // VertexIndices.
        for (int i = 0; i < meshEntity.EdgeCount * 2; i++)
        {
            var indexEdge = ReadInt();
            meshEntity.VertexIndices.Add(indexEdge);
        }
        meshEntity.EdgeCreaseCount = ReadInt();
        for (int i = 0; i < meshEntity.EdgeCreaseCount; i++)
        {
            meshEntity.EdgeCreateValues.Add(ReadDoubleField());
        }
        return true;
    }

    protected override bool HasExtraData(BitWriter5 streamWriter)
    {
        var bitsWriter = reader;
        bitsWriter.WriteSmallInt(meshEntity.VersionNumber);
        bitsWriter.WriteFlag(meshEntity.BlendCase == 0 ? false : true);
        bitsWriter.WriteInteger(meshEntity.SubdivisionLevelNumber);
        // The counts are written from the count fields, but the items come from the whole lists.
        // Each count must therefore equal its list's length, or half the length for edges, for the
        // stream to read back correctly.
        bitsWriter.WriteInteger(meshEntity.VertexCount);
        foreach (var point3d in meshEntity.Vertices)
            bitsWriter.WritePoint3D(point3d);

        bitsWriter.WriteInteger(meshEntity.SizeOfFaceList);
        foreach (var indexValue in meshEntity.FaceListItems)
            bitsWriter.WriteInteger(indexValue);
        bitsWriter.WriteInteger(meshEntity.EdgeCount);
        foreach (var indexEdge in meshEntity.VertexIndices)
            bitsWriter.WriteInteger(indexEdge);
        bitsWriter.WriteInteger(meshEntity.EdgeCreaseCount);
        foreach (var edgeCreaseVal in meshEntity.EdgeCreateValues)
            bitsWriter.WriteDouble(edgeCreaseVal);

        return true;
    }

    internal override string ReadText() => ReadLabel();

    internal override void WriteText(string value) => WriteLabel(value);

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        base.WriteFields(writer);
    }

    protected override void OnEntityAssigned(CadEntityBase entity)
    {
        // Passing an entity that is not a CadMesh makes this cast throw InvalidCastException.
        meshEntity = (CadMesh)entity;
    }
}
