using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcVertexLoop4 : IfcLoop4
	{
		private IfcVertex4 loopVertex;

		[EntityAttribute]
		public IfcVertex4 LoopVertex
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
}
