using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An IfcPath is a directed finite connected sequence of oriented edges. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPath : IfcTopologicalRepresentationItem													
	{
		private IfcCollection<IfcOrientedEdge> edgeList;
		/// <summary>
		/// Get or set EdgeList attribute of IfcPath entity
		/// <para> List of oriented edges forming the the path.	 </para>
		/// </summary>
		[IfcProperty, IfcCollection(ItemType = typeof(IfcOrientedEdge))]
		public IfcCollection<IfcOrientedEdge> EdgeList
		{
			get { return this.edgeList; }
			set { this.edgeList = value; }
		}
	}
}
