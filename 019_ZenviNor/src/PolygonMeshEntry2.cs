/*
 * Reads and writes a polygon mesh object. After the common read, child objects load their polyline
 * data into the mesh, and writing emits four mesh sizes. The mesh reference is replaced whenever a
 * new entity is assigned.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PolygonMeshEntry2 : CadEntityHandler2
{
	private CadPolygonMesh polygonMesh;

	public PolygonMeshEntry2(CadPolygonMesh polygonMesh, AcDbObjectType objectType, DimensionData data)
		: base(polygonMesh, objectType, data)
	{
		this.polygonMesh = polygonMesh;
	}

	protected CadPolygonMesh GetPolygonMesh()
	{
		return polygonMesh;
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		// Each child found under this object's handle is passed the same mesh to read its polyline
		// part into.
		foreach (DwgObjectReader item in entities.GetView().FindChildren(References, GetHandle2(), true))
		{
			item.ReadPolylineBase(polygonMesh);
		}
	}

	protected override bool HasExtraData(BitWriter5 writer)
	{
		// The order is M vertex count, N vertex count, M density, N density, and the method
		// returns true after writing them.
		reader.WriteSmallInt(polygonMesh.MeshMVertexCount);
		reader.WriteSmallInt(polygonMesh.MeshNVertexCount);
		reader.WriteSmallInt(polygonMesh.SurfaceMDensity);
		reader.WriteSmallInt(polygonMesh.SurfaceNDensity);
		return true;
	}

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
		polygonMesh = (CadPolygonMesh)entity;
	}
}
