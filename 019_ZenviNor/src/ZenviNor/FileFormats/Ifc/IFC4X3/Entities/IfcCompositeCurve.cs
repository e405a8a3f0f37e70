/*
 * Bounded curve built from a collection of segments plus a self-intersection flag. The interface
 * view re-types those segments for code that works against interfaces rather than concrete entity
 * classes.
 */
using System.Linq;
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCompositeCurve : IfcBoundedCurve, IIfcCompositeCurve, IIfcBoundedCurve, IIfcCurve, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
	{
		IfcCollection<IfcSegment> segments;
		Types.IfcLogical selfIntersect;
		
		/// <summary>
		/// This casts each segment explicitly. IfcCompositeCurveSegment passes, but any IfcSegment
		/// kind that does not implement IIfcCompositeCurveSegment makes the cast throw
		/// InvalidCastException.
		/// </summary>
		IfcCollection<IIfcCompositeCurveSegment> IIfcCompositeCurve.GetSegments() => Segments.Select<IIfcCompositeCurveSegment>(segment => (IIfcCompositeCurveSegment)segment);
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(IfcSegment))]
		public IfcCollection<IfcSegment> Segments { get { return segments; } set { segments = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		public Types.IfcLogical SelfIntersect { get { return selfIntersect; } set { selfIntersect = value; } }
	}
}
