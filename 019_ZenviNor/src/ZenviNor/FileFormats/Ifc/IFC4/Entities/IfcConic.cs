using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The conic establishes an abstraction for the specific curves: circle, ellipse, parabola, hyperbola. All four types of curves are located in a plane and share a common property of being produced by a cross section of a right circular cone by a plane.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcConic : IfcCurve, IConic, ICurve, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		private IfcAxis2Placement position;
		
		double IConic.GetPositionX()
		{
			return ((IAxis2Placement)Position.Value).GetLocation().GetCoordinates()[0];
		}
			
		double IConic.GetPositionY()
		{
			return ((IAxis2Placement)Position.Value).GetLocation().GetCoordinates()[1];
		}
			
		IIfcSelect IConic.GetPosition()
		{
			return Position;
		}
			
		///
		/// The definition of the local coordinate system within which the curve is placed.
		///
		[IfcEntityProperty]
		public IfcAxis2Placement Position 
		{
			get { return position; }
			set { this.position = value; }
		}
	}
}
