using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An oriented edge is a reference to an edge including an indication of the orientation of use of the underlying 
	/// edge. 
	/// <para>
	/// EXAMPLE An Edge is a curve with start and end-vertices defined by the direction from start vertex to end 
	/// vertex. Used within a loop, an edge can have the same direction (true) or the opposite direction (false) 
	/// to that defined for the underlying edge. 
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrientedEdge : IfcEdge													
	{
		private IfcEdge edgeElement;
		private IfcBoolean orientation;
		/// <summary>
		/// Get or set EdgeElement attribute of IfcOrientedEdge entity
		/// <para> Reference to the non-oriented edge.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcEdge EdgeElement
		{
			get { return this.edgeElement; }
			set { this.edgeElement = value; }
		}
		/// <summary>
		/// Get or set Orientation attribute of IfcOrientedEdge entity
		/// <para> True if the order of start and end vertices of the edge is the same as the order of start and end vertices 
		/// in this oriented edge.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcBoolean Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}
	}
}
