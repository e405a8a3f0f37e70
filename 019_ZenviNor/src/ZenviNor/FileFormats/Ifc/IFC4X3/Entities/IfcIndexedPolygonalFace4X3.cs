using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcIndexedPolygonalFace4X3 : IfcTessellatedItem4X3, IEntityIdProvider
{
	private IfcCollection<IfcPositiveInteger4X3> coordIndex;

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
	public IfcCollection<IfcPositiveInteger4X3> CoordIndex
	{
		get
		{
			return coordIndex;
		}
		set
		{
			coordIndex = value;
		}
	}

	IfcCollection<long> IEntityIdProvider.GetIds()
	{
		return CoordIndex.Select<long>((IfcPositiveInteger4X3 a) => a.Value.Value);
	}

	private bool IsFaceOf(IfcPolygonalFaceSet4X3 faceSet)
	{
		if (faceSet.Faces == null)
		{
			return false;
		}
		return faceSet.Faces.Contains(this);
	}

	private bool IsTextureCoordinatesOf(IfcTextureCoordinateIndices4X3 indices)
	{
		if (indices.TexCoordsOf is null)
		{
			return false;
		}
		return indices.TexCoordsOf.Equals(this);
	}
}
