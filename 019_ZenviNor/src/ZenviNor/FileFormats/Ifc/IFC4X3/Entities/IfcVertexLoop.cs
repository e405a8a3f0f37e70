namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVertexLoop : IfcLoop
{
	private IfcVertex loopVertex;

	[zkb]
	public IfcVertex LoopVertex
	{
		get
		{
			return loopVertex;
		}
		set
		{
			loopVertex = value;
		}
	}
}
