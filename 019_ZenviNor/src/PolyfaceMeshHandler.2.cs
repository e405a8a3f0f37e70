/// <summary>
/// Links a polyface mesh to a polyline entity writer and copies nine properties between them.
/// Subscribe pulls the writer's values into the mesh, and Unsubscribe pushes the mesh's values
/// back, pairing the same fields in both directions. Both ignore any handler that is not a
/// PolylineEntityWriter. The body and Process overrides do nothing, so mesh data enters and leaves
/// only through these copies.
/// </summary>
internal sealed class PolyfaceMeshHandler : PolyFaceMeshObject, IEventRegistrar
{
	public override void ReadBody()
	{
	}

	public override void Process(BitWriter5 writer)
	{
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		PolylineEntityWriter.LinkOwnerEntity(this, entities);
	}

	public void Subscribe(CadEntityHandler2 handler)
	{
		PolylineEntityWriter polyline = handler as PolylineEntityWriter;
		if (polyline != null)
		{
			GetPolyFaceMesh().Flag = polyline.GetFlag();
			GetPolyFaceMesh().StartWidth = polyline.GetConstantWidth();
			GetPolyFaceMesh().EndWidth = polyline.GetElevation();
			GetPolyFaceMesh().MeshMVertexCount = polyline.GetBugleFlag();
			GetPolyFaceMesh().MeshNVertexCount = polyline.GetWidthFlag();
			GetPolyFaceMesh().SurfaceMDensity = polyline.GetVertexIdFlag();
			GetPolyFaceMesh().SurfaceNDensity = polyline.GetPointFlag();
			GetPolyFaceMesh().SurfaceType = polyline.GetExtrusionFlag();
			GetPolyFaceMesh().Thickness = polyline.GetThickness();
		}
	}

	public void Unsubscribe(CadEntityHandler2 handler)
	{
		PolylineEntityWriter polyline = handler as PolylineEntityWriter;
		if (polyline != null)
		{
			polyline.SetFlag(GetPolyFaceMesh().Flag);
			polyline.SetConstantWidth(GetPolyFaceMesh().StartWidth);
			polyline.SetElevation(GetPolyFaceMesh().EndWidth);
			// These byte casts keep only the low eight bits in an unchecked context, so if the
			// property is wider than a byte, a count of 300 comes back as 44.
			polyline.SetBugleFlag((byte)GetPolyFaceMesh().MeshMVertexCount);
			polyline.SetWidthFlag((byte)GetPolyFaceMesh().MeshNVertexCount);
			polyline.SetVertexIdFlag((byte)GetPolyFaceMesh().SurfaceMDensity);
			polyline.SetPointFlag((byte)GetPolyFaceMesh().SurfaceNDensity);
			polyline.SetExtrusionFlag((byte)GetPolyFaceMesh().SurfaceType);
			polyline.SetThickness(GetPolyFaceMesh().Thickness);
		}
	}
}
