using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSpaceThermalLoadProperties2X3 : IfcPropertySetDefinition2X3
    {
        private IfcPositiveRatioMeasure2X3 applicableValueRatio;

        [EntityAttribute]
        public IfcPositiveRatioMeasure2X3 ApplicableValueRatio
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

        private IfcThermalLoadSourceEnum2X3? thermalLoadSource;

        [EntityAttribute]
        public IfcThermalLoadSourceEnum2X3? ThermalLoadSource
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

        private IfcPropertySourceEnum2X3? propertySource;

        [EntityAttribute]
        public IfcPropertySourceEnum2X3? PropertySource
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

        private IfcText2X3 sourceDescription;

        [EntityAttribute]
        public IfcText2X3 SourceDescription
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

        private IfcPowerMeasure2X3 maximumValue;

        [EntityAttribute]
        public IfcPowerMeasure2X3 MaximumValue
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

        private IfcPowerMeasure2X3 minimumValue;

        [EntityAttribute]
        public IfcPowerMeasure2X3 MinimumValue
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

        private IfcTimeSeries2X3 thermalLoadTimeSeriesValues;

        [EntityAttribute]
        public IfcTimeSeries2X3 ThermalLoadTimeSeriesValues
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

        private IfcLabel2X3 userDefinedThermalLoadSource;

        [EntityAttribute]
        public IfcLabel2X3 UserDefinedThermalLoadSource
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

        private IfcLabel2X3 userDefinedPropertySource;

        [EntityAttribute]
        public IfcLabel2X3 UserDefinedPropertySource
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

        private IfcThermalLoadTypeEnum2X3? thermalLoadType;

        [EntityAttribute]
        public IfcThermalLoadTypeEnum2X3? ThermalLoadType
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
