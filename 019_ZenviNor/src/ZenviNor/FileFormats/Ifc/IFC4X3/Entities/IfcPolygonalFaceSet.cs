using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
// IfcPolygonalFaceSet
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
///<summary>
/// A tessellated face set made of polygonal faces that reference their points by index into a shared coordinate list.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPolygonalFaceSet : IfcTessellatedFaceSet, IPolygonalFaceSet, IGeometricItem, IRepresentationItem, IIfcEntity, IDrawingEntity
{

	#region IfcPolygonalFaceSet.GetFaces
	IfcCollection<IPolygonalFace> IPolygonalFaceSet.GetFaces()
	{
		return Faces.Select<IPolygonalFace>(face => (IPolygonalFace)face);
	}
	#endregion

	#region IfcPolygonalFaceSet.GetCoordinates
	IfcCollection<IfcCollection<ILengthMeasure>> IPolygonalFaceSet.GetCoordinates()
	{
		return Coordinates.CoordList.Select<IfcCollection<ILengthMeasure>>(row => row.Select<ILengthMeasure>(measure => measure));
	}
	#endregion

	#region IfcPolygonalFaceSet.IsClosed
	bool IPolygonalFaceSet.IsClosed()
	{
		return Closed.Value;
	}
	#endregion

	#region IfcPolygonalFaceSet.Closed
	private IfcBoolean _closed;
	[IfcMember]
	public IfcBoolean Closed
	{
		get => _closed;
		set => _closed = value;
	}
	#endregion

	#region IfcPolygonalFaceSet.Faces
	private IfcCollection<IfcIndexedPolygonalFace> _faces;
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcIndexedPolygonalFace))]
	public IfcCollection<IfcIndexedPolygonalFace> Faces
	{
		get => _faces;
		set => _faces = value;
	}
	#endregion

	#region IfcPolygonalFaceSet.PnIndex
	private IfcCollection<IfcPositiveInteger> _pnIndex;
	/// <summary>
	/// This allows vertices to be shared among faces that have the same coordinates while allowing them to have different surface normals and/or texture mappings.
	/// </summary>
	[IfcMember]
	[IfcItemType(ItemType = typeof(IfcPositiveInteger))]
	public IfcCollection<IfcPositiveInteger> PnIndex
	{
		get => _pnIndex;
		set => _pnIndex = value;
	}
	#endregion

}
