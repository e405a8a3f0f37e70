using ZenviNor.FileFormats.Ifc.IFC.IO;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IfcConnectionSurfaceGeometry is used to describe the geometric constraints that facilitate the physical connection of two objects at a surface or at a face with surface geometry associated.
    /// </summary>
    /// <remarks>
    /// IFC Specification: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcConnectionSurfaceGeometry.htm
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class IfcConnectionSurfaceGeometry4X3 : IfcConnectionGeometry4X3
	{		
		/// <summary>
		/// The relating and related surfaces are separate fields; exchanging them swaps which
		/// element each surface lies on.
		/// </summary>
		private IfcSurfaceOrFaceSurface4X3 _surfaceOnRelatingElement;
		/// <summary>
		/// The surface (or face surface) on the relating element.
		/// </summary>
		[EntityAttribute]
		public IfcSurfaceOrFaceSurface4X3 SurfaceOnRelatingElement { get { return _surfaceOnRelatingElement; } set { _surfaceOnRelatingElement = value; }} 

		/// <summary>
		/// The surface on the related element, set independently of the relating one.
		/// </summary>
		private IfcSurfaceOrFaceSurface4X3 _surfaceOnRelatedElement;
		/// <summary>
		/// The surface (or face surface) on the related element.
		/// </summary>
		[EntityAttribute]
		public IfcSurfaceOrFaceSurface4X3 SurfaceOnRelatedElement { get { return _surfaceOnRelatedElement; } set { _surfaceOnRelatedElement = value; }} 
	}
}
