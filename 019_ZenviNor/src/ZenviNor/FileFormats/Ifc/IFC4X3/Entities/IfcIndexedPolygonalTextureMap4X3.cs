using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcIndexedPolygonalTextureMap4X3 : IfcIndexedTextureMap4X3
	{

#region Fields

              private IfcCollection<IfcTextureCoordinateIndices4X3> texCoordIndices;

#endregion

#region Properties


/// <summary>
/// List of texture coordinate index lists ordered in a list by the order of polygons in the tessellated item.
/// </summary>
[EntityAttributeAttribute]
 [TypeReference(TargetType = typeof(IfcTextureCoordinateIndices4X3))]
                public IfcCollection<IfcTextureCoordinateIndices4X3> TexCoordIndices
{
get { return texCoordIndices; } 
set { texCoordIndices = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
