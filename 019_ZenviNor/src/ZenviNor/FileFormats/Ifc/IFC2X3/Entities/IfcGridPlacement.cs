using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGridPlacement

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGridPlacement : IfcObjectPlacement
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcVirtualGridIntersection placementLocation;//0
		private IfcVirtualGridIntersection placementRefDirection;//1
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcVirtualGridIntersection PlacementLocation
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

		[Order( 1 )]
		public IfcVirtualGridIntersection PlacementRefDirection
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

#endregion

	}
}
