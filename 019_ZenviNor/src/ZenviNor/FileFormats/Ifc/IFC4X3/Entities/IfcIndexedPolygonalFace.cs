//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////A polygon face consisting of arbitrary number of vertices given by the indexed polygon.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: This entity defines a triangle or polygon facet that consist of arbitrary number of vertices given by indexed polygon referenced from the point list.
///&lt;br/&gt;HISTORY New entity in IFC4.
/// </para>
///<para>Formal Propositions: 
/// |     | Rule Label             | Rule Expression                                                                                                             
/// |---- |------------------------|------------------------------------------------------------------------------------------------------------------------------
/// | 1   | Connected              |  IFC4X3 A polygon face should be assigned to a face set through either `IfcPolygonalFaceSet.Faces` or `IfcTextureCoordinateIndices.TexCoordsOf`.                                                |
/// | 2   | MinimumNumberOfIndices |  IFC4X3 The number of coordinate indices in a polygon face should be greater than 2. In case of triangles the number is 3.                                                                            |                                                                        
/// </para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedPolygonalFace : IfcTessellatedItem 
{
		#region IFC4X3 Specification Attributes

		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _coordIndex; 
		/// <summary>
		///List of positive integers referencing coordinates in the underlying `IfcTessellatedFaceSet.Coordinates.CoordList`. The list must have at least three indices. The ordering of the indices for each polygon is required that the the normal vector of the polygon face has a unity length that is pointing away from the solid. If the normal vector has a zero length, the ordering of the indices defines the outwards orientation of the polygon.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> CoordIndex 
		{
			 get => _coordIndex;
			 set => _coordIndex = value;
		}
		#endregion
	#region Formal Propositions
private bool IsFaceOfFaceSet( IfcPolygonalFaceSet x )
{

	if(x.Faces != null)
	{
		return x.Faces.Contains(this);
	}
return false;
}
private bool IsTexCoordsOf( IfcTextureCoordinateIndices x )
{

	if(x.TexCoordsOf != null)
	{
		return x.TexCoordsOf.Equals(this);
	}
return false;
}
	#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
