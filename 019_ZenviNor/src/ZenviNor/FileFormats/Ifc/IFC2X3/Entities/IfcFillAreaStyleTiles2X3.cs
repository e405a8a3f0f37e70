using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>Symbol fill of an area for an annotation fill area. The entire area is tiled with one or more symbol fill styles. Each symbol fill style defines a symbol (for instance it may be a material hatch marking, or a coloured surface, or a text annotation). Colour and material rendering of the tile actually follows from the style assigned to the symbol occurrence, or via the overriding style assigned via the symbol tile reference (which follows from the IFC SKR schema definition).</para>
	///</summary>
	///<remarks>
	///<para></para><para>NOTE Many symbol styles are available within a fill area style tiles instance. They are distinguished through position (location along the 'X' axis) for each symbol style instance. It follows that applications using this construct must support at least single direction tiling.   </para>
	///</remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFillAreaStyleTiles2X3 : IfcGeometricRepresentationItem2X3
	{
		private IfcOneDirectionRepeatFactor2X3 tilingPattern;
		private IfcCollection<IfcFillAreaStyleTileShapeSelect2X3> tiles;
		private IfcPositiveRatioMeasure2X3 tilingScale;
		///<summary>
		///<para>TilingPattern (IfcOneDirectionRepeatFactor, mandatory) A positioning instance, expressing the dimensions of a tiling pattern repeat. This includes the size (in annotation coordinates) of a repeated fill area, and the repetition of the pattern (by having a non-linear 2nd repetition vector, a non-orthogonal tiling pattern can be defined).</para>
		///</summary>
		[EntityAttribute]
		public IfcOneDirectionRepeatFactor2X3 TilingPattern
		{
			get
			{
				return this.tilingPattern;
			}
			set
			{
				this.tilingPattern = value;
			}
		}
		///<summary>
		///<para>Tiles (IfcFillAreaStyleTileShapeSelect : SET [1:?]) A complete set of styles for the tile symbols (fill symbols).</para>
		///</summary>
		///<remarks>
		///<para> 
		///The set defines all of the fill appearance within an individual repeat area. 
		///</para>
		///</remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcFillAreaStyleTileShapeSelect2X3))]
		public IfcCollection<IfcFillAreaStyleTileShapeSelect2X3> Tiles
		{
			get
			{
				return this.tiles;
			}
			set
			{
				this.tiles = value;
			}
		}
		///<summary>
		///<para>TilingScale (IfcPositiveRatioMeasure, mandatory) Size of all tile symbols expressed as a multiple of their size as defined in the symbol style library (e.g. set to 1 for symbol size as defined in source library).</para>
		///</summary>
		[EntityAttribute]
		public IfcPositiveRatioMeasure2X3 TilingScale
		{
			get
			{
				return this.tilingScale;
			}
			set
			{
				this.tilingScale = value;
			}
		}
	}
}
