using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPlanarBox : IfcPlanarExtent
{
	private IfcAxis2Placement placement;

	[zkb]
	public IfcAxis2Placement Placement
	{
		get
		{
			return placement;
		}
		set
		{
			placement = value;
		}
	}
}
