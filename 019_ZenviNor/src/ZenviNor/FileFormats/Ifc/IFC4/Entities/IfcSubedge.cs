namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSubedge : IfcEdge
	{
		private IfcEdge parentEdge;

		[zkb()]
		public IfcEdge ParentEdge
		{
			get
			{
				return parentEdge;
			}
			set
			{
				parentEdge = value;
			}
		}
	}
}
