using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem
	{
		private IfcCollection<IfcVector> tilingPattern;
		private IfcCollection<IfcStyledItem> tiles;
		private IfcPositiveRatioMeasure tilingScale;
		
		[LateBoundPropertyAttribute()]
		[CollectionItemTypeAttribute(ItemType = typeof(IfcVector))]
		public IfcCollection<IfcVector> TilingPattern
		{
			get 
			{
				return tilingPattern;
			}
			set
			{
				tilingPattern = value;
			}
		}
		
		[LateBoundPropertyAttribute()]
		[CollectionItemTypeAttribute(ItemType = typeof(IfcStyledItem))]
		public IfcCollection<IfcStyledItem> Tiles
		{
			get 
			{
				return tiles;
			}
			set
			{
				tiles = value;
			}
		}
		
		[LateBoundPropertyAttribute()]
		public IfcPositiveRatioMeasure TilingScale
		{
			get 
			{
				return tilingScale;
			}
			set
			{
				tilingScale = value;
			}
		}
	} 
}
