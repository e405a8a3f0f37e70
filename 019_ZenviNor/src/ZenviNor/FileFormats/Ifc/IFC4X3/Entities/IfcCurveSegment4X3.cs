using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// The IfcCurveSegment defines a trimmed section of a basis curve, which is designated as the IfcCurveSegment&apos;s ParentCurve. The placement, starting point and length measure designate the curve segment within the local coordinate system of the curve segment. The segment length measure can be given as positive or negative value. 
    /// 
    /// The start point of the IfcCurveSegment is always mapped to the origin of the local coordinate system. 
    /// 
    /// The orientation of the x axis of the local placement may not be parallel to the tangent curve of the ParentCurve for the u value of the start point parameter. The orientation of the x axis must not be used to determine the sense of the start point trim or of the end point trim. All tangent vector directions must be calculated using the parent curve.
    /// 
    /// HISTORY New entity in IFC Release 2x Final, modified in IFC 4.0.
    /// 
    /// IFC CONTINUATION
    /// IfcLengthMeasure is used for SegmentStart and SegmentLength, when used for 3D and 2D curves, (unstructured with uniform units). When used with IfcIndexedPolyCurve, (from IFC4), IfcParameterValue is used for SegmentStart and SegmentLength.
    /// 
    /// Inherited Types: 
    /// 			IfcSegment.
    ///
	/// Usage:  
	///			
	/// To define a curve segment the referenced parent curve and the two parameters as mentioned above must be given. The segment length measure may be given negative, if the segment should be created in mathematical negative direction on the basis curve. 
	/// The picture below illustrates some example curve segments which are given based on an IfcPolyline as parent curve. 
	/// 
	/// Assume an IfcPolyline with the vertices P1, P2, P3. The structural data for that example are:
	/// 
	/// IfcCartesianPoint((10.,0.,0.))	#P1
	/// IfcCartesianPoint((20.,0.,0.))	#P2
	/// IfcCartesianPoint((25.,5.,0.))	#P3
	/// IfcPolyline((#P1, #P2, #P3))	#POLY
	/// 	with VertexCount = 3, the VertexList = (#P1, #P2, #P3); 
	/// 
	/// The picture below illustrates four different segments of the basis curve #POLY. The numeric values within the brackets of the segments denote the SegmentStart and SegmentLength parameters.
	///
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcCurveSegment4X3 : IfcSegment4X3
	{
		private IfcPlacement4X3 _mPlacement;
		[EntityAttribute]
		public IfcPlacement4X3 Placement { get { return _mPlacement; } set { _mPlacement = value; } }
		private IfcCurveMeasureSelect4X3 _mSegmentStart;
		[EntityAttribute]
		public IfcCurveMeasureSelect4X3 SegmentStart { get { return _mSegmentStart; } set { _mSegmentStart = value; } }
		private IfcCurveMeasureSelect4X3 _mSegmentLength;
		[EntityAttribute]
		public IfcCurveMeasureSelect4X3 SegmentLength { get { return _mSegmentLength; } set { _mSegmentLength = value; } }
		private IfcCurve4X3 _mParentCurve;
		[EntityAttribute]
		public IfcCurve4X3 ParentCurve { get { return _mParentCurve; } set { _mParentCurve = value; } }
	}
}
