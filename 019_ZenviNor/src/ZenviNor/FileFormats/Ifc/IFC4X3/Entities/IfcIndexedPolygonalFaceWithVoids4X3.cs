using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcIndexedPolygonalFaceWithVoids4X3 : IfcIndexedPolygonalFace4X3
{
	private IfcCollection2D<IfcPositiveInteger4X3> innerCoordIndices;

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
	public IfcCollection2D<IfcPositiveInteger4X3> InnerCoordIndices
	{
		get
		{
			return innerCoordIndices;
		}
		set
		{
			innerCoordIndices = value;
		}
	}
}
