namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcEdge : IfcTopologicalRepresentationItem
	{
		[zkb]
		public IfcVertex EdgeStart
		{
			get
			{
				return edgeStart;
			}
			set
			{
				edgeStart = value;
			}
		}

		private IfcVertex edgeStart;

		[zkb]
		public IfcVertex EdgeEnd
		{
			get
			{
				return edgeEnd;
			}
			set
			{
				edgeEnd = value;
			}
		}

		private IfcVertex edgeEnd;
	}
}
