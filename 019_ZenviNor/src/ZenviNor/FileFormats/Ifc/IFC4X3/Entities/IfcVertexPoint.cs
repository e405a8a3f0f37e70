namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVertexPoint : IfcVertex
{
	private IfcPoint vertexGeometry;

	[zkb]
	public IfcPoint VertexGeometry
	{
		get
		{
			return vertexGeometry;
		}
		set
		{
			vertexGeometry = value;
		}
	}
}
