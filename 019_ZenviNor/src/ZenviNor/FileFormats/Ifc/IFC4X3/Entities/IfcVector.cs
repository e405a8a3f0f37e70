using IfcLengthMeasure = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcVector : IfcGeometricRepresentationItem
{
	private IfcDirection orientation;

	private IfcLengthMeasure magnitude;

	[zkb]
	public IfcDirection Orientation
	{
		get
		{
			return orientation;
		}
		set
		{
			orientation = value;
		}
	}

	[zkb]
	public IfcLengthMeasure Magnitude
	{
		get
		{
			return magnitude;
		}
		set
		{
			magnitude = value;
		}
	}
}
