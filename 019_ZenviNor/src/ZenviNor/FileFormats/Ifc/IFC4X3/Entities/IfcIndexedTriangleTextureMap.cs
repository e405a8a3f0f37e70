//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////Second order parabolic projection of a texture map onto a tessellated face set. Texture coordinates are three-stage connected and indexed from the texture coordinates list.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: Three stage-connected texture coordinates are applied to triangular faces of the tessellated face set. The vertices (i.e. faces) are indexed from the texture coordinate list according to the order of the faces.
///HISTORY New entity in IFC4.
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedTriangleTextureMap : IfcIndexedTextureMap 
{
		#region IFC4X3 Specification Attributes

		private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _texCoordIndex; 
		/// <summary>
		///List of triples of texture coordinate indices for the triangulated faces in the triangulated set.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
		public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> TexCoordIndex 
		{
			 get => _texCoordIndex;
			 set => _texCoordIndex = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
