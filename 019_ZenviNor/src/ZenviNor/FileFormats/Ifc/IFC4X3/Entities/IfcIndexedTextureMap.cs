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
////Resolving a projection of a texture map onto a tessellated face set. Texture coordinates are mapped to tessellated face sets.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: This entity defines indexed texture coordinates.
///HISTORY New entity in IFC4.
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcIndexedTextureMap : IfcTextureCoordinate 
{

		#region IFC4X3 Specification Attributes

		private IfcTessellatedFaceSet _mappedTo; 
		/// <summary>
		///Reference to the tessellated face set to which a texture coordinates are applied.
		/// </summary>
		[PropertyInfo]
		public IfcTessellatedFaceSet MappedTo 
		{
			 get => _mappedTo;
			 set => _mappedTo = value;
		}
		private IfcTextureVertexList _texCoords; 
		/// <summary>
		///The list of texture coordinates used in the texture mapping.
		/// </summary>
		[PropertyInfo]
		public IfcTextureVertexList TexCoords 
		{
			 get => _texCoords;
			 set => _texCoords = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
