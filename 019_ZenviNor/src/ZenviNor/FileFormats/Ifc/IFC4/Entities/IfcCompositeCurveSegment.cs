using System.Runtime.CompilerServices;
using System.Linq;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// An IfcCompositeCurveSegment is a segment of a composite curve.
	/// HISTORY New entity in Release IFC2x with subtype in IFC2x2.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompositeCurveSegment : IfcGeometricRepresentationItem, ICompositeCurveSegment, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		private IfcTransitionCode? transition;
		private IfcBoolean sameSense;
		private IfcCurve parentCurve;
		
		ICurve ICompositeCurveSegment.GetParentCurve()
		{
			return ParentCurve;
		}
			
		/// 
		/// The transition of this segment to the next. If the point on the next segment and this segment are the same then the transition will be CONTINUOUS otherwise the transition will be DISCONTINUOUS. However there may be some circumstances where the transition is CONTSAMEGRADIENT or CONTSAMEGRADIENTSAMECURVATURE.
		/// 
		[IfcEntityProperty]
		public IfcTransitionCode? Transition 
		{
			get { return transition; }
			set { this.transition = value; }
		}

		/// 
		/// Flag to define if the curve segment is executed in the same sense as defined by its defining curve or in the opposite sense.
		/// NOTE SameSense = FALSE reverses the sense relative to the one from which the referenced curve is directed.
		/// 
		[IfcEntityProperty]
		public IfcBoolean SameSense 
		{
			get { return sameSense; }
			set { this.sameSense = value; }
		}

		///
		/// Curve geometry that defines the shape of the composite curve segment.
		///
		[IfcEntityProperty]
		public IfcCurve ParentCurve 
		{
			get { return parentCurve; }
			set { this.parentCurve = value; }
		}
	}
}
