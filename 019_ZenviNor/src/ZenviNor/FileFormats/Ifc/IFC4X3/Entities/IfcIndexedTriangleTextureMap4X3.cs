using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcIndexedTriangleTextureMap4X3 : IfcIndexedTextureMap4X3
	{

#region Fields

              private IfcCollection2D<IfcPositiveInteger4X3> texCoordIndex;

#endregion

#region Properties


/// <summary>
/// A list, whose length is three times the IfcTriangulatedFaceSet.NumberOfTriangles attribute, with index references to the IfcTriangulatedFaceSet.Coordinates attribute ordered in three fold consecutive order: the index of the first point of the first triangle, the index of the second point of the first triangle, the index of the third point of the first triangle, the index of the first point of the second triangle, ... If in optimization of the data representation a triangulated face set for a face based surface model is used, where a list of indices is assigned to each tessellated face on supplied point list, then the texture indices list must follow closely the sequence of the source faces. After removing duplicates, for each source face the indices list must present all the IfcPolyLoop points in their original order, in case of a holed IfcTriangulatedFaceSet. The holes need to be represented by subsequent respective loops of the IfcTriangulatedFaceSet.Coordinates attribute. The list of indices given for each source face must provide the counter clockwise traversing of the tessellated item as seen from positive normal, therefore the order of the holing polylines must follow the reverse order of that of the normal tessellation.
/// </summary>
[EntityAttributeAttribute]
 [TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
                public IfcCollection2D<IfcPositiveInteger4X3> TexCoordIndex
{
get { return texCoordIndex; } 
set { texCoordIndex = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
