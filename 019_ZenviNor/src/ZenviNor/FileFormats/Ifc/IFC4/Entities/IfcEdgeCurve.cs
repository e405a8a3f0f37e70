namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcEdgeCurve : IfcEdge
	{
		[zkb]
		public IfcCurve EdgeGeometry
		{
			get
			{
				return edgeGeometry;
			}
			set
			{
				edgeGeometry = value;
			}
		}

		private IfcCurve edgeGeometry;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean SameSense
		{
			get
			{
				return sameSense;
			}
			set
			{
				sameSense = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean sameSense;
	}
}
