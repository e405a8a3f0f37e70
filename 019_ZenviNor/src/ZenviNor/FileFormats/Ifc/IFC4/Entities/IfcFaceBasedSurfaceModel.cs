using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IIfcFaceBasedSurfaceModel
{
	IfcCollection<IIfcConnectedFaceSet> IIfcFaceBasedSurfaceModel.FbsmFaces
	{
		get
		{
			return FbsmFaces.Select<IIfcConnectedFaceSet>(a => a);
		}
	}

	[IfcAttribute]
	[IfcAttributeInstanceSelectType(SelectType = typeof(IfcConnectedFaceSet))]
	public IfcCollection<IfcConnectedFaceSet> FbsmFaces
	{
		get;
		set;
	}
}
