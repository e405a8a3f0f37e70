namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcEdgeLoop : IfcLoop
	{
		[zkb]
		[yzj(fsyq = typeof(IfcOrientedEdge))]
		public IfcCollection<IfcOrientedEdge> EdgeList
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

		private IfcCollection<IfcOrientedEdge> edgeList;
	}
}
