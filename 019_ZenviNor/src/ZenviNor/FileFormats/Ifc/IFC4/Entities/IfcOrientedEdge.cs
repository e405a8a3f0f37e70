using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrientedEdge : IfcEdge
	{
		private IfcEdge edgeElement = default(IfcEdge);
		private IfcBoolean orientation = default(IfcBoolean);
		[zkb]
		public IfcEdge EdgeElement
		{
			get { return this.edgeElement; }
			set { this.edgeElement = value; }
		}

		[zkb]
		public IfcBoolean Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}
	}
}
