using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcHygroscopicMaterialProperties : IfcMaterialProperties
	{
		
		private IfcPositiveRatioMeasure _upperVaporResistanceFactor;
		private IfcPositiveRatioMeasure _lowerVaporResistanceFactor;
		private IfcIsothermalMoistureCapacityMeasure _isothermalMoistureCapacity;
		private IfcVaporPermeabilityMeasure _vaporPermeability;
		private IfcMoistureDiffusivityMeasure _moistureDiffusivity;
		
		[EntityAttributeAttribute]
		public IfcPositiveRatioMeasure UpperVaporResistanceFactor
		{
			get
			{
				return _upperVaporResistanceFactor;
			}
			set
			{
				_upperVaporResistanceFactor = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcPositiveRatioMeasure LowerVaporResistanceFactor
		{
			get
			{
				return _lowerVaporResistanceFactor;
			}
			set
			{
				_lowerVaporResistanceFactor = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcIsothermalMoistureCapacityMeasure IsothermalMoistureCapacity
		{
			get
			{
				return _isothermalMoistureCapacity;
			}
			set
			{
				_isothermalMoistureCapacity = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcVaporPermeabilityMeasure VaporPermeability
		{
			get
			{
				return _vaporPermeability;
			}
			set
			{
				_vaporPermeability = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcMoistureDiffusivityMeasure MoistureDiffusivity
		{
			get
			{
				return _moistureDiffusivity;
			}
			set
			{
				_moistureDiffusivity = value;
			}
		}
	}
} 
