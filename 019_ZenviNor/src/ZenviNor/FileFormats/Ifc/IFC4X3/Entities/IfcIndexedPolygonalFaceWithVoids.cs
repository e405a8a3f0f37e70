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
////Indexed polygonal face with holes defined within the polygon loop.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: An indexed polygonal face with a hole is a single closed planar polygonal region with a boundary with internal holes.&lt;br/&gt;The closed polygonal loop is given by the IfcCoordIndex, the holes by the InnerCoordIndices. Although multiple rings are permitted, each ring shall define a non self-intersecting loop. Two rings shall not touch or be nested. Although the polygonal rings connect the same set of points as in the triangulated tessellation, they shall be oriented in a right-handed sense with respect to the direction of the normal, also used for the point list, such that the region lies to the left when traversing each boundary.
///&lt;br/&gt;HISTORY New entity in IFC4X3TL.
///&lt;br/&gt;
/// </para>
///<para>Formal Propositions: 
/// |     | Rule Label             | Rule Expression                                                                                                             
/// |---- |------------------------|------------------------------------------------------------------------------------------------------------------------------
/// | 1   | Connected              |  IFC4X3 A polygon face should be assigned to a face set through either `IfcPolygonalFaceSet.Faces` or `IfcTextureCoordinateIndices.TexCoordsOf`.                                                |
/// | 2   | MinimumNumberOfInnerCoordIndices |  IFC4X3 In case defined, each inner coordinate index list in the set must have at least three indices.                                                                            |                                                                        
/// | 3   | ListLengthNotZero |  IFC4X3 At least one inner coordinate index list should be defined.                                                                            |                                                                        
/// </para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace 
{
		#region IFC4X3 Specification Attributes

		private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _innerCoordIndices; 
		/// <summary>
		///List of one or more lists of positive integer referencing coordinates in the underlying `IfcTessellatedFaceSet.Coordinates.CoordList`. Each list must have at least three indices. The ordering of the indices for the polygon are oriented in a right-handed sense with respect to the global normal direction (based on all polygon boundaries) used for the point list or the normal value calculated for each polygon based on the index ordering only (to the left side of each boundary).
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
		public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> InnerCoordIndices 
		{
			 get => _innerCoordIndices;
			 set => _innerCoordIndices = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
