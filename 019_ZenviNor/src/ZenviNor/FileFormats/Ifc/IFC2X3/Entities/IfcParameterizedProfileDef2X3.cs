using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcParameterizedProfileDef2X3 : IfcProfileDef2X3, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
	private IfcAxis2Placement2D2X3 position;

	double IIfcCoordinate.GetPositionX()
	{
		return Position.Location.Coordinates[0].Value;
	}

	double IIfcCoordinate.GetPositionY()
	{
		return Position.Location.Coordinates[1].Value;
	}

	[EntityAttribute]
	public IfcAxis2Placement2D2X3 Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}
}
