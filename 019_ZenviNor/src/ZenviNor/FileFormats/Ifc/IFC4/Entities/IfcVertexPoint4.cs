using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcVertexPoint4 : IfcVertex4
	{
		private IfcPoint4 vertexGeometry;

		[EntityAttribute]
		public IfcPoint4 VertexGeometry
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
}
