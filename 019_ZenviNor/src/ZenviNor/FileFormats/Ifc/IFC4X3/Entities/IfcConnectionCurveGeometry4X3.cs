using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcConnectionCurveGeometry is used to describe the geometric constraints that facilitate the physical connection of two objects at a curve or at an edge with curve geometry associated.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectionCurveGeometry.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectionCurveGeometry4X3 : IfcConnectionGeometry4X3
	{		
		/// <summary>
		/// The relating and related curves are kept as separate fields, so swapping them reverses
		/// which element each curve belongs to.
		/// </summary>
		private IfcCurveOrEdgeCurve4X3 _curveOnRelatingElement;
		/// <summary>
		/// The bounded curve at which the connected objects are aligned at the relating element.
		/// </summary>
		[EntityAttribute]
		public IfcCurveOrEdgeCurve4X3 CurveOnRelatingElement { get { return _curveOnRelatingElement; } set { _curveOnRelatingElement = value; }} 

		/// <summary>
		/// This curve belongs to the related side of the connection; it is independent of the
		/// relating curve and may be set or left null on its own.
		/// </summary>
		private IfcCurveOrEdgeCurve4X3 _curveOnRelatedElement;
		/// <summary>
		/// The bounded curve at which the connected objects are aligned at the related element.
		/// </summary>
		[EntityAttribute]
		public IfcCurveOrEdgeCurve4X3 CurveOnRelatedElement { get { return _curveOnRelatedElement; } set { _curveOnRelatedElement = value; }} 
	}
}
