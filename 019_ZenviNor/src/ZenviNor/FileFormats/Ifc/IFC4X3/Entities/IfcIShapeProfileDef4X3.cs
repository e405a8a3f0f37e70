using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcIShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IDimensionalEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
	private IfcPositiveLengthMeasure4X3 overallWidth;

	private IfcPositiveLengthMeasure4X3 overallDepth;

	private IfcPositiveLengthMeasure4X3 webThickness;

	private IfcPositiveLengthMeasure4X3 flangeThickness;

	private IfcNonNegativeLengthMeasure4X3 filletRadius;

	private IfcNonNegativeLengthMeasure4X3 flangeEdgeRadius;

	private IfcPlaneAngleMeasure4X3 flangeSlope;

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 OverallWidth
	{
		get
		{
			return overallWidth;
		}
		set
		{
			overallWidth = value;
		}
	}

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 OverallDepth
	{
		get
		{
			return overallDepth;
		}
		set
		{
			overallDepth = value;
		}
	}

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 WebThickness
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

	[EntityAttribute]
	public IfcPositiveLengthMeasure4X3 FlangeThickness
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

	[EntityAttribute]
	public IfcNonNegativeLengthMeasure4X3 FilletRadius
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

	[EntityAttribute]
	public IfcNonNegativeLengthMeasure4X3 FlangeEdgeRadius
	{
		get
		{
			return flangeEdgeRadius;
		}
		set
		{
			flangeEdgeRadius = value;
		}
	}

	[EntityAttribute]
	public IfcPlaneAngleMeasure4X3 FlangeSlope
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

	double IDimensionalEntity.GetX()
	{
		return OverallWidth.Value.Value;
	}

	double IDimensionalEntity.GetY()
	{
		return OverallDepth.Value.Value;
	}

	double IDimensionalEntity.GetWidth()
	{
		return WebThickness.Value.Value;
	}

	double IDimensionalEntity.GetZ()
	{
		return FlangeThickness.Value.Value;
	}

	double IDimensionalEntity.GetHeight()
	{
		if (FilletRadius == null)
		{
			return 0.0;
		}
		return FilletRadius.Value.Value;
	}
}
