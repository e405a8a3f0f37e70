/*
 * Handles a polygon mesh entity. Reading gathers the mesh's vertex and sequence-end objects by
 * handle from the entity collection, and writing emits the M and N vertex counts, the two surface
 * densities and a vertex limit. The mesh field is set by the constructor and replaced whenever
 * OnEntityAssigned receives a new entity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadPolygonMeshHandler : CadEntityHandler2
{
	public CadPolygonMeshHandler(CadPolygonMesh mesh, AcDbObjectType objectType, DimensionData data) : base(mesh, objectType, data)
	{
		this.mesh = mesh;
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		int num = 0;
		// Starts at reference index 1, so the first reference is skipped. Only type-3 references
		// whose handle resolves to a VertexHandler or SeqendEntityWrapper are read into the mesh,
		// and the loop stops once the counter passes vertexLimit, so at most vertexLimit + 1
		// objects are read (a limit of 2 allows three).
		for (int i = 1; i < this.GetReferences().Count && num <= this.vertexLimit; i++)
		{
			if (this.GetReferences()[i].GetReferenceType() == 3)
			{
				long key = this.GetReferences()[i].GetHandle();
				DwgObjectReader objectReader = entities.FindByHandle(key);
				if (objectReader != null)
				{
					if (objectReader is VertexHandler || objectReader is SeqendEntityWrapper)
					{
						objectReader.ReadPolylineBase(this.mesh);
						num++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes five values through reader in a fixed order (M count, N count, M density, N density,
	/// vertex limit) and returns true in every case.
	/// </summary>
	protected override bool HasExtraData(BitWriter5 writer)
	{
		this.reader.WriteSmallInt(this.mesh.MeshMVertexCount);
		this.reader.WriteSmallInt(this.mesh.MeshNVertexCount);
		this.reader.WriteSmallInt(this.mesh.SurfaceMDensity);
		this.reader.WriteSmallInt(this.mesh.SurfaceNDensity);
		this.reader.WriteInteger(this.vertexLimit);
		return true;
	}

	internal override string ReadText()
	{
		return this.ReadLabel();
	}

	internal override void WriteText(string value)
	{
		this.WriteLabel(value);
	}

	protected virtual void ReadVertexLimit()
	{
		this.vertexLimit = this.ReadInt();
	}

	protected virtual void WriteVertexLimit()
	{
		int value = this.vertexLimit;
		this.reader.WriteInteger(value);
	}

	protected override void ReadTail()
	{
		this.SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		base.WriteFields(writer);
	}

	protected override void OnEntityAssigned(CadEntityBase entity)
	{
		this.mesh = (CadPolygonMesh)entity;
	}

	private CadPolygonMesh mesh;

	private int vertexLimit;
}
