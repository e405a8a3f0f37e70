using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcEllipseProfileDef4X3 : IfcParameterizedProfileDef4X3, IPlacedEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
	private IfcPositiveLengthMeasure4X3 SemiAxis1_;

	private IfcPositiveLengthMeasure4X3 SemiAxis2_;

	double IPlacedEntity.Width()
	{
		return SemiAxis1.Value.Value;
	}

	double IPlacedEntity.Height()
	{
		return SemiAxis2.Value.Value;
	}

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 SemiAxis1
	{
		get
		{
			return SemiAxis1_;
		}
		set
		{
			SemiAxis1_ = value;
		}
	}

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 SemiAxis2
	{
		get
		{
			return SemiAxis2_;
		}
		set
		{
			SemiAxis2_ = value;
		}
	}
}
