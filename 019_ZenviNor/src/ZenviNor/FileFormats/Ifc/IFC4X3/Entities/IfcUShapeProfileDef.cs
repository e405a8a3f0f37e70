using IfcPositiveLengthMeasure = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure;
using IfcNonNegativeLengthMeasure = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure;
using IfcPlaneAngleMeasure = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcUShapeProfileDef : IfcParameterizedProfileDef, telvivio, mrx, ccn, IIfcEntity, IDrawingEntity
{
	private IfcPositiveLengthMeasure depth;

	private IfcPositiveLengthMeasure flangeWidth;

	private IfcPositiveLengthMeasure webThickness;

	private IfcPositiveLengthMeasure flangeThickness;

	private IfcNonNegativeLengthMeasure filletRadius;

	private IfcNonNegativeLengthMeasure edgeRadius;

	private IfcPlaneAngleMeasure flangeSlope;

	double telvivio.__n6f6e34b19ce899051fe06880()
	{
		return Depth.Value.Value;
	}

	double telvivio.__n6998e4a4d1caa8957c893573()
	{
		return FlangeWidth.Value.Value;
	}

	double telvivio.__n31b62878053de46ebf54d2f8()
	{
		return WebThickness.Value.Value;
	}

	double telvivio.__nea37f199027b10cbd10ad456()
	{
		return FlangeThickness.Value.Value;
	}

	double telvivio.__n4e05a782a3bfcfa0d35c32b1()
	{
		if (FilletRadius == null)
		{
			return 0.0;
		}
		return FilletRadius.Value.Value;
	}

	double telvivio.__n16dc135c2d890fd33e4209d3()
	{
		if (FlangeSlope == null)
		{
			return 0.0;
		}
		return FlangeSlope.Value;
	}

	double telvivio.__ndde3901604c252c4f5b6800d()
	{
		if (EdgeRadius == null)
		{
			return 0.0;
		}
		return EdgeRadius.Value.Value;
	}

	[zkb]
	public IfcPositiveLengthMeasure Depth
	{
		get
		{
			return depth;
		}
		set
		{
			depth = value;
		}
	}

	[zkb]
	public IfcPositiveLengthMeasure FlangeWidth
	{
		get
		{
			return flangeWidth;
		}
		set
		{
			flangeWidth = value;
		}
	}

	[zkb]
	public IfcPositiveLengthMeasure WebThickness
	{
		get
		{
			return webThickness;
		}
		set
		{
			webThickness = value;
		}
	}

	[zkb]
	public IfcPositiveLengthMeasure FlangeThickness
	{
		get
		{
			return flangeThickness;
		}
		set
		{
			flangeThickness = value;
		}
	}

	[zkb]
	public IfcNonNegativeLengthMeasure FilletRadius
	{
		get
		{
			return filletRadius;
		}
		set
		{
			filletRadius = value;
		}
	}

	[zkb]
	public IfcNonNegativeLengthMeasure EdgeRadius
	{
		get
		{
			return edgeRadius;
		}
		set
		{
			edgeRadius = value;
		}
	}

	[zkb]
	public IfcPlaneAngleMeasure FlangeSlope
	{
		get
		{
			return flangeSlope;
		}
		set
		{
			flangeSlope = value;
		}
	}
}
