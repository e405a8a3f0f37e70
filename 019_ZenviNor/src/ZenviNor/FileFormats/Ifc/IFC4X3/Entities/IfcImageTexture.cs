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
////A surface texture which is represented by a bitmap or a video
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: This entity defines the use of a raster or a video texture on a surface. In case of repeat = false only one image is applied to the surface. If repeat=true the image is repeated in S and T dimension to fill up the given surface.
///<br/>
///  HISTORY New entity in IFC4.3.1.0/
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcImageTexture : IfcSurfaceTexture 
{

		#region IFC4X3 Specification Attributes

		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcURIReference _urlReference; 
		/// <summary>
		///The location of the image file, a URI (uniform resource identifier)
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcURIReference URLReference 
		{
			 get => _urlReference;
			 set => _urlReference = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
