using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The entity IfcConnectionPointGeometry defines a point or vertex geometry for either or both of the connected elements.
	/// HISTORY New entity in IFC Release 1.5.1
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionPointGeometry : IfcConnectionGeometry
	{
		private IfcPointOrVertexPoint pointOnRelatingElement;
		private IfcPointOrVertexPoint pointOnRelatedElement;
		
		///
		/// Geometric description of the point that defines the point geometry on the relating element. There are no rules for the orientation and location of this point.
		///
		[IfcEntityProperty]
		public IfcPointOrVertexPoint PointOnRelatingElement 
		{
			get { return pointOnRelatingElement; }
			set { this.pointOnRelatingElement = value; }
		}

		///
		/// Geometric description of the point that defines the point geometry on the adjacent element. There are no rules for the orientation and location of this point.
		///
		[IfcEntityProperty]
		public IfcPointOrVertexPoint PointOnRelatedElement 
		{
			get { return pointOnRelatedElement; }
			set { this.pointOnRelatedElement = value; }
		}
	}
}
