using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyleShading.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyleShading2X3 : IfcEntityBase
    {
		private IfcColourRgb2X3 _surfaceColour;
		
		/// <summary>
		/// The (main) colour applied to (non textured) parts of the surface.
		/// </summary>
        [EntityAttribute]
		public IfcColourRgb2X3 SurfaceColour
		{
            get
			{
			    return this._surfaceColour; 
			}
            set
			{
			    this._surfaceColour = value; 
			}
		}
	}
}
