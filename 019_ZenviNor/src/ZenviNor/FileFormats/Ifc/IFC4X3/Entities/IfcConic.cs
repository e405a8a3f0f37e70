/*
 * Abstract conic base holding an axis placement. The interface methods read the centre from that
 * placement's location coordinates and also expose the placement itself.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcConic : IfcCurve, IIfcConic, IIfcCurve, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		/// <summary>
		/// Assumes a 2D placement, because a 3D one in Position makes the cast throw. X is
		/// coordinate index 0 here, and Y is index 1 in the next method.
		/// </summary>
		double IIfcConic.GetCenterX() => ((IIfcAxis2Placement2D)Position.Value).GetLocation().GetCoordinates()[0];
		double IIfcConic.GetCenterY() => ((IIfcAxis2Placement2D)Position.Value).GetLocation().GetCoordinates()[1];
		IIfcSelect IIfcConic.GetPosition() => Position;
		Types.IfcAxis2Placement position;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcAxis2Placement Position { get { return position; } set { position = value; } }
	}
}
