using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcHygroscopicMaterialProperties2X3 : IfcMaterialProperties2X3
{
	private IfcPositiveRatioMeasure2X3 upperVaporResistanceFactor;

	private IfcPositiveRatioMeasure2X3 lowerVaporResistanceFactor;

	private IfcIsothermalMoistureCapacityMeasure2X3 isothermalMoistureCapacity;

	private IfcVaporPermeabilityMeasure2X3 vaporPermeability;

	private IfcMoistureDiffusivityMeasure2X3 moistureDiffusivity;

	[EntityAttribute]
	public IfcPositiveRatioMeasure2X3 UpperVaporResistanceFactor
	{
		get
		{
			return upperVaporResistanceFactor;
		}
		set
		{
			upperVaporResistanceFactor = value;
		}
	}

	[EntityAttribute]
	public IfcPositiveRatioMeasure2X3 LowerVaporResistanceFactor
	{
		get
		{
			return lowerVaporResistanceFactor;
		}
		set
		{
			lowerVaporResistanceFactor = value;
		}
	}

	[EntityAttribute]
	public IfcIsothermalMoistureCapacityMeasure2X3 IsothermalMoistureCapacity
	{
		get
		{
			return isothermalMoistureCapacity;
		}
		set
		{
			isothermalMoistureCapacity = value;
		}
	}

	[EntityAttribute]
	public IfcVaporPermeabilityMeasure2X3 VaporPermeability
	{
		get
		{
			return vaporPermeability;
		}
		set
		{
			vaporPermeability = value;
		}
	}

	[EntityAttribute]
	public IfcMoistureDiffusivityMeasure2X3 MoistureDiffusivity
	{
		get
		{
			return moistureDiffusivity;
		}
		set
		{
			moistureDiffusivity = value;
		}
	}
}
