using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSpaceThermalLoadProperties : IfcPropertySetDefinition
	{
		private IfcPositiveRatioMeasure applicableValueRatio;

		private System.Nullable<IfcThermalLoadSourceEnum> thermalLoadSource;

		private System.Nullable<IfcPropertySourceEnum> propertySource;

		private IfcText sourceDescription;

		private IfcPowerMeasure maximumValue;

		private IfcPowerMeasure minimumValue;

		private IfcTimeSeries thermalLoadTimeSeriesValues;

		private IfcLabel userDefinedThermalLoadSource;

		private IfcLabel userDefinedPropertySource;

		private System.Nullable<IfcThermalLoadTypeEnum> thermalLoadType;

		[zkb]
		public IfcPositiveRatioMeasure ApplicableValueRatio
		{
			get
			{
				return applicableValueRatio;
			}
			set
			{
				applicableValueRatio = value;
			}
		}

		[zkb]
		public System.Nullable<IfcThermalLoadSourceEnum> ThermalLoadSource
		{
			get
			{
				return thermalLoadSource;
			}
			set
			{
				thermalLoadSource = value;
			}
		}

		[zkb]
		public System.Nullable<IfcPropertySourceEnum> PropertySource
		{
			get
			{
				return propertySource;
			}
			set
			{
				propertySource = value;
			}
		}

		[zkb]
		public IfcText SourceDescription
		{
			get
			{
				return sourceDescription;
			}
			set
			{
				sourceDescription = value;
			}
		}

		[zkb]
		public IfcPowerMeasure MaximumValue
		{
			get
			{
				return maximumValue;
			}
			set
			{
				maximumValue = value;
			}
		}

		[zkb]
		public IfcPowerMeasure MinimumValue
		{
			get
			{
				return minimumValue;
			}
			set
			{
				minimumValue = value;
			}
		}

		[zkb]
		public IfcTimeSeries ThermalLoadTimeSeriesValues
		{
			get
			{
				return thermalLoadTimeSeriesValues;
			}
			set
			{
				thermalLoadTimeSeriesValues = value;
			}
		}

		[zkb]
		public IfcLabel UserDefinedThermalLoadSource
		{
			get
			{
				return userDefinedThermalLoadSource;
			}
			set
			{
				userDefinedThermalLoadSource = value;
			}
		}

		[zkb]
		public IfcLabel UserDefinedPropertySource
		{
			get
			{
				return userDefinedPropertySource;
			}
			set
			{
				userDefinedPropertySource = value;
			}
		}

		[zkb]
		public System.Nullable<IfcThermalLoadTypeEnum> ThermalLoadType
		{
			get
			{
				return thermalLoadType;
			}
			set
			{
				thermalLoadType = value;
			}
		}
	}
}
