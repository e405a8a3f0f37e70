using System.Runtime.CompilerServices;
using System.Xml.XPath;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///
	/// The entity IfcConnectionSurfaceGeometry defines surface geometry for a connection between two topologically connected elements.
	/// HISTORY New entity in IFC Release 2x.
	///
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
	{
		private IfcSurfaceOrFaceSurface surfaceOnRelatingElement;
		private IfcSurfaceOrFaceSurface surfaceOnRelatedElement;
		
		///
		/// Geometric description of a surface or set of surfaces that represent the surface geometry on the relating element.
		///
		[IfcEntityProperty]
		public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement 
		{
			get { return surfaceOnRelatingElement; }
			set { this.surfaceOnRelatingElement = value; }
		}

		///
		/// Geometric description of a surface or set of surfaces that represent the surface geometry on the adjacent element.
		///
		[IfcEntityProperty]
		public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement 
		{
			get { return surfaceOnRelatedElement; }
			set { this.surfaceOnRelatedElement = value; }
		}
	}
}
