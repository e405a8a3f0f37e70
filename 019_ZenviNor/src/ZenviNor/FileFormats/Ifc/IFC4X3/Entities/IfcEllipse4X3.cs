using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;
using System.Numerics;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcEllipse4X3 : IfcConic4X3, IParametricEntity, IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	private IfcPositiveLengthMeasure4X3 SemiAxis1_;

	private IfcPositiveLengthMeasure4X3 SemiAxis2_;

	double IParametricEntity.GetStartParam()
	{
		return SemiAxis1.Value.Value;
	}

	double IParametricEntity.GetEndParam()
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
