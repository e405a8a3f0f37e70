using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPolygonalFaceSet4X3 : ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTessellatedFaceSet4X3, IIfcAggregate, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	/// <summary>indicates whether the data represents a closed or open set.</summary>
	private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3 closed;
	/// <summary>indicates whether the data represents a closed or open set.</summary>
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean4X3 Closed { get { return closed; } set { closed = value; } }

	/// <summary>facets of the polygonal faceset with the vertex indices in PnIndex</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcIndexedPolygonalFace4X3> faces;
	/// <summary>facets of the polygonal faceset with the vertex indices in PnIndex</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcIndexedPolygonalFace4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcIndexedPolygonalFace4X3> Faces { get { return faces; } set { faces = value; } }

	/// <summary>optional point index that applies to all elements in the Faces list, overriding the PnIndex list in the IfcIndexedPolygonalFace.
	/// NOTE This explicit attribute further allows to assign an optimal order of vertices to the IfcPolygonalFaceSet for appearance and lighting effects.</summary>
	private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger4X3> pnIndex;
	/// <summary>optional point index that applies to all elements in the Faces list, overriding the PnIndex list in the IfcIndexedPolygonalFace.
	/// NOTE This explicit attribute further allows to assign an optimal order of vertices to the IfcPolygonalFaceSet for appearance and lighting effects.</summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger4X3))]
	public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger4X3> PnIndex { get { return pnIndex; } set { pnIndex = value; } }

	IfcCollection<IEntityIdProvider> IIfcAggregate.GetFaces()
	{
		return Faces.Select<IEntityIdProvider>(face => face);
	}

	IfcCollection<IfcCollection<IScalarValue2>> IIfcAggregate.GetPartGroups()
	{
		return Coordinates.CoordList.Select<IfcCollection<IScalarValue2>>(row => row.Select<IScalarValue2>(coordinate => coordinate));
	}

	bool IIfcAggregate.IsComposite()
	{
		return Closed.Value;
	}

}

}
