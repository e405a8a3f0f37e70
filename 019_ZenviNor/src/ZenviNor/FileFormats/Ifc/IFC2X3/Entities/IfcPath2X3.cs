using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPath2X3 : IfcTopologicalRepresentationItem2X3
{
	private IfcCollection<IfcOrientedEdge2X3> edgeList;

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcOrientedEdge2X3))]
	public IfcCollection<IfcOrientedEdge2X3> EdgeList
	{
		get
		{
			return edgeList;
		}
		set
		{
			edgeList = value;
		}
	}
}
