namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMechanicalFastenerType : IfcElementComponentType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMechanicalFastenerTypeEnum? predefinedType;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure nominalDiameter;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure nominalLength;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMechanicalFastenerTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure NominalDiameter
        {
            get { return nominalDiameter; }
            set { nominalDiameter = value; }
        }
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure NominalLength
        {
            get { return nominalLength; }
            set { nominalLength = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMedicalDevice : IfcFlowTerminal {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMedicalDeviceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMedicalDeviceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMedicalDeviceType : IfcFlowTerminalType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMedicalDeviceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMedicalDeviceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMember : IfcBuiltElement {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMemberTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMemberTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMemberType : IfcBuiltElementType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMemberTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMemberTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMetric : IfcConstraint {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBenchmarkEnum? benchmark;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel valueSource;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMetricValueSelect dataValue;
        private IfcReference referencePath;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBenchmarkEnum? Benchmark
        {
            get { return benchmark; }
            set { benchmark = value; }
        }
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel ValueSource
        {
            get { return valueSource; }
            set { valueSource = value; }
        }
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMetricValueSelect DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }
        
        [zkb]
        public IfcReference ReferencePath
        {
            get { return referencePath; }
            set { referencePath = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMobileTelecommunicationsAppliance : IfcFlowTerminal {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMobileTelecommunicationsApplianceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMobileTelecommunicationsApplianceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMobileTelecommunicationsApplianceType : IfcFlowTerminalType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMobileTelecommunicationsApplianceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMobileTelecommunicationsApplianceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMonetaryUnit : IfcEntityBase {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel currency;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Currency
        {
            get { return currency; }
            set { currency = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMooringDevice : IfcBuiltElement {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMooringDeviceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMooringDeviceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMooringDeviceType : IfcBuiltElementType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMooringDeviceTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMooringDeviceTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMotorConnection : IfcEnergyConversionDevice {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMotorConnectionTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMotorConnectionTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMotorConnectionType : IfcEnergyConversionDeviceType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMotorConnectionTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMotorConnectionTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcNamedUnit : IfcEntityBase {
        private IfcDimensionalExponents dimensions;
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitEnum? unitType;
        
        [zkb]
        public IfcDimensionalExponents Dimensions
        {
            get { return dimensions; }
            set { dimensions = value; }
        }
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcUnitEnum? UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcNavigationElement : IfcBuiltElement {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNavigationElementTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNavigationElementTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcNavigationElementType : IfcBuiltElementType {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNavigationElementTypeEnum? predefinedType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNavigationElementTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcObject : IfcObjectDefinition, two, qzw, dqg, IIfcEntity, IDrawingEntity {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel objectType;
        
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }
        
        private bool IsRelatedObjectOf(IfcRelDefinesByObject rel) {
            if ((rel.RelatedObjects != null)) {
                return rel.RelatedObjects.Contains(this);
            }
            return false;
        }
        
        private bool IsRelatingObjectOf(IfcRelDefinesByObject rel) {
            if ((rel.RelatingObject != null)) {
                return rel.RelatingObject.Equals(this);
            }
            return false;
        }
        
        private bool IsTypedBy(IfcRelDefinesByType rel) {
            if ((rel.RelatedObjects != null)) {
                return rel.RelatedObjects.Contains(this);
            }
            return false;
        }
        
        private bool IsDefinedByProperties(IfcRelDefinesByProperties rel) {
            if ((rel.RelatedObjects != null)) {
                return rel.RelatedObjects.Contains(this);
            }
            return false;
        }
    }
}
