/*
 * Composite-curve segment holding a parent curve and a SameSense boolean. The explicit interface
 * method hands ParentCurve out typed as IIfcCurve.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompositeCurveSegment : IfcSegment, IIfcCompositeCurveSegment, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		Types.IfcBoolean sameSense;
		IfcCurve parentCurve;
		/// <summary>
		/// This is an implicit upcast from IfcCurve, so no runtime cast can fail. An unset
		/// ParentCurve comes back as null.
		/// </summary>
		IIfcCurve IIfcCompositeCurveSegment.GetParentCurve() => ParentCurve;
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcBoolean SameSense { get { return sameSense; } set { sameSense = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public IfcCurve ParentCurve { get { return parentCurve; } set { parentCurve = value; } }
	}
}
