using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcConnectionPointGeometry is used to describe the geometric constraints that facilitate the physical connection of two objects at a point or at a vertex with point coordinates associated.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectionPointGeometry.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectionPointGeometry4X3 : IfcConnectionGeometry4X3
	{		
		/// <summary>
		/// The relating and related points are held apart; their order decides which element each
		/// point sits on.
		/// </summary>
		private IfcPointOrVertexPoint4X3 _pointOnRelatingElement;
		/// <summary>
		/// The point (or vertex point) on the relating element.
		/// </summary>
		[EntityAttribute]
		public IfcPointOrVertexPoint4X3 PointOnRelatingElement { get { return _pointOnRelatingElement; } set { _pointOnRelatingElement = value; }} 

		/// <summary>
		/// The point on the related element, stored separately and with no check against the
		/// relating point.
		/// </summary>
		private IfcPointOrVertexPoint4X3 _pointOnRelatedElement;
		/// <summary>
		/// The point (or vertex point) on the related element.
		/// </summary>
		[EntityAttribute]
		public IfcPointOrVertexPoint4X3 PointOnRelatedElement { get { return _pointOnRelatedElement; } set { _pointOnRelatedElement = value; }} 
	}
}
