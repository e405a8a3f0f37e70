/// <summary>
/// Serializes a CadMesh as a MESH object body. It writes the version, the blend flag and the
/// subdivision level, then counted sections of vertices, face list items, edge vertex indices and
/// edge crease values in that order, and ends with a zero integer. Strings go through
/// WriteStringField.
/// </summary>
internal class MeshEntityWriter : EntityHandlerBase
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadMesh mesh;
    public MeshEntityWriter(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadMesh entity, DimensionData document) : base(writer, entity, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.MESH, document)
    {
        mesh = entity;
    }

    protected override bool HasExtraData()
    {
        WriteSmallInt(mesh.VersionNumber);
        int blendCrease;
        // Any nonzero BlendCase writes the flag as true.
        if (mesh.BlendCase == 0)
        {
            blendCrease = 0;
        }
        else
        {
            blendCrease = 1;
        }

        WriteFlag(blendCrease != 0);
        WriteInteger(mesh.SubdivisionLevelNumber);
        // Each count comes from its own property rather than from the length of the list written
        // after it, so the two must agree.
        WriteInteger(mesh.VertexCount);
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint vertex in mesh.Vertices)
        {
            WritePoint3D(vertex);
        }

        WriteInteger(mesh.SizeOfFaceList);
        foreach (int faceItem in mesh.FaceListItems)
        {
            WriteInteger(faceItem);
        }

        WriteInteger(mesh.EdgeCount);
        foreach (int vertexIndex in mesh.VertexIndices)
        {
            WriteInteger(vertexIndex);
        }

        WriteInteger(mesh.EdgeCreaseCount);
        foreach (double crease in mesh.EdgeCreateValues)
        {
            WriteDouble(crease);
        }

        WriteInteger(0);
        return true;
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }
}
