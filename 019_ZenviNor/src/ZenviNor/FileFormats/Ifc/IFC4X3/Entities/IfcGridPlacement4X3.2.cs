using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGridPlacement4X3 : IfcObjectPlacement4X3
	{
		private IfcVirtualGridIntersection4X3 placementLocation;

		private IfcGridPlacementDirectionSelect4X3 placementRefDirection;

		[EntityAttribute]
		public IfcVirtualGridIntersection4X3 PlacementLocation
		{
			get
			{
				return placementLocation;
			}
			set
			{
				placementLocation = value;
			}
		}

		[EntityAttribute]
		public IfcGridPlacementDirectionSelect4X3 PlacementRefDirection
		{
			get
			{
				return placementRefDirection;
			}
			set
			{
				placementRefDirection = value;
			}
		}
	}
}
