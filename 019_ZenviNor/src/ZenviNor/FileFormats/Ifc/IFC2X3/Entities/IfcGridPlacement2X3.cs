using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGridPlacement2X3 : IfcObjectPlacement2X3
{
	private IfcVirtualGridIntersection2X3 placementLocation;

	private IfcVirtualGridIntersection2X3 placementRefDirection;

	[EntityAttribute]
	public IfcVirtualGridIntersection2X3 PlacementLocation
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
	public IfcVirtualGridIntersection2X3 PlacementRefDirection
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
