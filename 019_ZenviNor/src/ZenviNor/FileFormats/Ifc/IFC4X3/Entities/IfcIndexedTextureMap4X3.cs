using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcIndexedTextureMap4X3 : IfcTextureCoordinate4X3
	{

#region Fields

              private IfcTessellatedFaceSet4X3 mappedTo;
              private IfcTextureVertexList4X3 texCoords;

#endregion

#region Properties


/// <summary>
/// The indexed face set to which texture vertices are mapped.
/// </summary>
[EntityAttributeAttribute]
                public IfcTessellatedFaceSet4X3 MappedTo
{
get { return mappedTo; } 
set { mappedTo = value; } 
               }

/// <summary>
/// List of indexed texture coordinates, by list position position of the coordinate list is associated to the position of points of the tessellated item.
/// </summary>
[EntityAttributeAttribute]
                public IfcTextureVertexList4X3 TexCoords
{
get { return texCoords; } 
set { texCoords = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
