//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System.Linq;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////A polyline curve, defined by a poly-index line consisting of connected straight LINE segments (with indexed points), and optionally by circular ARC segments.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An indexed polyline, consisting of a sequence of connected straight LINE segments, and optionally circular ARC segments, which are defined in the continued order of points as von IfcCartesianPointList. This IfcCurve complies with the requirements for a gamma-continuous IfcCompositeCurve (as defined their the documentation of IfcCompositeCurve). This shall be satisfied by restricting the definition of ARC segments (IfcArcIndex) to only exterior arcs and requiring the points of LINE segments (IfcLineIndex) to be tangential to any tangential ARC segment (IfcArcIndex).  Tangentiality of the vectors indicated by the control points of the LINE segment shall be tested for the adjacent geometric segments: 
///- In case of a LINE segment, the tangential to the start or endpoint of the adjacent ARC segment has to be coincident with the LINE vector.
///- In case of an ARC segment, the direction of the start and endpoint tangential is to be tested based on the radius vector and the parametrisation along the arc. This test shall be covered by the LINE segment test (see above).
///If the curve is self-intersecting, this shall be indicated by the SelfIntersect attribute.
///NOTE If referenced from an IfcSegmentIndexSelect, it reports a 2 dimensions segment, one of  type IfcLineIndex  with 2 index positions or one of type IfcArcIndex with 3 index positions. IfcCartesianPointList2D and IfcSegmentIndexSelect  thus represent a 2D Polyline of lines or circular arcs. In this case there is no requirement to be gamma-continuous.
///HISTORY New entity in IFC2X3
///Reworked in IFC4	
///</para>
///<para>
/// Formal Propositions:
///| | Rule Label | Rule Expression |
///|1 | SameDimension | The underlying points shall be of the same dimensionality, either being IfcCartesianPointList2D or IfcCartesianPointList3D respectively |
///|2 | GammaContinuity | All connected segments shall be gamma continuous, that is share the same tangent at the connection points. In case of connected ARC segments the tangent is derived from the parameterisation of the circular ARC segment which shall be derived in mathematical positive (that is counterclockwise)sense. |
///|3 | VerifySegmentsList | All value types in the Segments list shall be either type IfcLineIndex or IfcArcIndex |
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedPolyCurve : IfcBoundedCurve , awv, khh, vpf , bzb,  uui, IIfcEntity, IDrawingEntity 
{


		IfcCollection<IfcCollection<zlr>> awv.__na2343c70da40127daaf1088b()
		{
			if(Points is IfcCartesianPointList2D x)
			{
				var st = x.CoordList.Select(u => u.Select(i => (zlr)i));
				return st;
			}
			return default;
		}

		#region IFC4X3 Specification Attributes

		private IfcCartesianPointList _points; 
		/// <summary>
		///Defines the underlying points of the poly-line. All segments of the indexed polyline are defined from the list of indexed points.
		/// </summary>
		[PropertyInfo]
		public IfcCartesianPointList Points 
		{
			 get => _points;
			 set => _points = value;
		}
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSegmentIndexSelect> _segments; 
		/// <summary>
		///Defines the segments of the poly-line. Each segment is either a line segment connecting two points (IfcLineIndex) or a circular arc segment (IfcArcIndex). The segments are defined in an ordered sense, the sense of the poly-index-line.
		///NOTE The set of allowed samples given by the selection can be reduced in the future, only allowing 2 dimensional samples. This means in IFC4 only 2 dimensional segments will be allowed and no conversion to planar curves during model interpretation necessary. For backwards compatibility, the full selection is used.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSegmentIndexSelect))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSegmentIndexSelect> Segments 
		{
			 get => _segments;
			 set => _segments = value;
		}
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean _selfIntersect; 
		/// <summary>
		///Can be used to state intersection of the segments.
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean SelfIntersect 
		{
			 get => _selfIntersect;
			 set => _selfIntersect = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
