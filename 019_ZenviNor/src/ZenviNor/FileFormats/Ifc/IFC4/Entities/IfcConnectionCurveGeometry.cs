using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The IfcConnectionCurveGeometry refines the inherited definition with a curve description. The curve may lie within the surface geometry definition, but does not have to do so. The sense, in which the curve is oriented, may deviate from the sense of the surface set respectively.
	/// HISTORY New entity in IFC Release 1.5.1.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		private IfcCurveOrEdgeCurve curveOnRelatingElement;
		private IfcCurveOrEdgeCurve curveOnRelatedElement;
		
		///
		/// Geometric description of a curve that defines the curve geometry on the relating element. There are no rules for the orientation and location of this curve.
		///
		[IfcEntityProperty]
		public IfcCurveOrEdgeCurve CurveOnRelatingElement 
		{
			get { return curveOnRelatingElement; }
			set { this.curveOnRelatingElement = value; }
		}

		///
		/// Geometric description of a curve that defines the curve geometry on the adjacent element. There are no rules for the orientation and location of this curve.
		///
		[IfcEntityProperty]
		public IfcCurveOrEdgeCurve CurveOnRelatedElement 
		{
			get { return curveOnRelatedElement; }
			set { this.curveOnRelatedElement = value; }
		}
	}
}
