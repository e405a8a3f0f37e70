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
////Annotation data on a coloured mapping of the finite element face set.
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: Indexed color map assigns colors to vertices or faces and edges of the face set.
///HISTORY New entity in IFC4.2
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcIndexedColourMap : IfcPresentationItem 
{

		#region IFC4X3 Specification Attributes

		private IfcTessellatedFaceSet _mappedTo; 
		/// <summary>
		///Reference to the finite element face set to which a color is assigned.
		/// </summary>
		[PropertyInfo]
		public IfcTessellatedFaceSet MappedTo 
		{
			 get => _mappedTo;
			 set => _mappedTo = value;
		}
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure _opacity; 
		/// <summary>
		///Opacity for one colour, with value in the range of unity (1.0, completely opaque), to null sense (0.0, completely transparent). If omitted a value of 1.0 shall be assumed.
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure Opacity 
		{
			 get => _opacity;
			 set => _opacity = value;
		}
		private IfcColourRgbList _colours; 
		/// <summary>
		///The list of colours used in the colours mapping.
		/// </summary>
		[PropertyInfo]
		public IfcColourRgbList Colours 
		{
			 get => _colours;
			 set => _colours = value;
		}
		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> _colourIndex; 
		/// <summary>
		///List of positive integer values that referee to the instances of colours list. If the colour map is related to the vertices, in case of triangulated face sets the colour index is applied in the order of CoordIndex list of tuples. In case of polygonal face sets, the colour index is applied in the order as polygonal faces are connected to the finite element face set.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveInteger> ColourIndex 
		{
			 get => _colourIndex;
			 set => _colourIndex = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
