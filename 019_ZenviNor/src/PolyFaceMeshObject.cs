/// <summary>
/// Handles a polyface mesh record. It reads and writes the M and N vertex counts. After the base
/// extra data, it lets each referenced object reader load its polyline base into the same mesh.
/// </summary>
internal class PolyFaceMeshObject : CadEntityHandler2
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh polyFaceMesh;

    public PolyFaceMeshObject(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh mesh, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData document)
        : base(mesh, objectType, document)
    {
        polyFaceMesh = mesh;
    }

    protected ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh GetPolyFaceMesh()
    {
        return polyFaceMesh;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        // headInBand is passed as true; every reader returned for this object's References and
        // handle writes into the shared mesh.
        foreach (DwgObjectReader item in entities.GetView().GetReaders(References, GetHandle2(), headInBand: true))
        {
            item.ReadPolylineBase(polyFaceMesh);
        }
    }

    public override bool HasExtendedData()
    {
        // Both counts are read as shorts, M first, and written back in the same order.
        polyFaceMesh.MeshMVertexCount = ReadShort();
        polyFaceMesh.MeshNVertexCount = ReadShort();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        reader.WriteSmallInt(polyFaceMesh.MeshMVertexCount);
        reader.WriteSmallInt(polyFaceMesh.MeshNVertexCount);
        return true;
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        // Resets the handle base before the base writes any fields.
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
