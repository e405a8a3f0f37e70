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
////Polygonal projection of a texture map onto a tessellated face set. Texture coordinates are assigned to polygons.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: Indexed texture coordinates assigns texture coordinates to faces of face sets.
///HISTORY New entity in IFC4.
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedPolygonalTextureMap : IfcIndexedTextureMap 
{
		#region IFC4X3 Specification Attributes

		private IfcCollection<IfcTextureCoordinateIndices> _texCoordIndices; 
		/// <summary>
		///List of triples consisting of polygon index and respective texture coordinate that need to be applied to get the semantic from total number of instances for each polygons. This allows to avoid repetitions of texture coordinates or can support a split the set of faces into groups still using the same texture coordinate list - which would not be possible by a linear list.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(IfcTextureCoordinateIndices))]
		public IfcCollection<IfcTextureCoordinateIndices> TexCoordIndices 
		{
			 get => _texCoordIndices;
			 set => _texCoordIndices = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
