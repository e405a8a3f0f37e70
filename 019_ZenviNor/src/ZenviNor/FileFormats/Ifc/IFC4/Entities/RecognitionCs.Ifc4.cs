	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using Ifc4_Entities = ZenviNor.FileFormats.Ifc.IFC4.Entities;
	using Ifc4_Types = ZenviNor.FileFormats.Ifc.IFC4.Types;
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    /// <summary>
	    /// The IfcDimensionalExponents is a list of values for the exponents of the 7 base dimensions.
	    /// 
	    /// NOTE The base dimensions are: 
	    /// *LengthExponent
	    /// *MassExponent
	    /// *TimeExponent
	    /// *ElectricCurrentExponent
	    /// *ThermodynamicTemperatureExponent
	    /// *AmountOfSubstanceExponent
	    /// *LuminousIntensityExponent
	    /// 
	    /// </summary>
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDimensionalExponents4 : IfcEntityBase
	    {
					
	    
	        private long lengthExponent=0L;
	        
	        [EntityAttribute]
	        public long LengthExponent
	        {
	            get
	            {
	                var value = this;
	                return value.lengthExponent;
	            }
	            set
	            {
	                this.lengthExponent = value; 
	            }
	        }
					
	        private long massExponent=0L;
	        
	        [EntityAttribute]
	        public long MassExponent
	        {
	            get
	            {
	                var value = this;
	                return value.massExponent;
	            }
	            set
	            {
	                this.massExponent = value; 
	            }
	        }
					
	        private long timeExponent=0L;
	        
	        [EntityAttribute]
	        public long TimeExponent
	        {
	            get
	            {
	                var value = this;
	                return value.timeExponent;
	            }
	            set
	            {
	                this.timeExponent = value; 
	            }
	        }
					
	        private long electricCurrentExponent=0L;
	        
	        [EntityAttribute]
	        public long ElectricCurrentExponent
	        {
	            get
	            {
	                var value = this;
	                return value.electricCurrentExponent;
	            }
	            set
	            {
	                this.electricCurrentExponent = value; 
	            }
	        }
					
	        private long thermodynamicTemperatureExponent=0L;
	        
	        [EntityAttribute]
	        public long ThermodynamicTemperatureExponent
	        {
	            get
	            {
	                var value = this;
	                return value.thermodynamicTemperatureExponent;
	            }
	            set
	            {
	                this.thermodynamicTemperatureExponent = value; 
	            }
	        }
					
	        private long amountOfSubstanceExponent=0L;
	        
	        [EntityAttribute]
	        public long AmountOfSubstanceExponent
	        {
	            get
	            {
	                var value = this;
	                return value.amountOfSubstanceExponent;
	            }
	            set
	            {
	                this.amountOfSubstanceExponent = value; 
	            }
	        }
					
	        private long luminousIntensityExponent=0L;
	        
	        [EntityAttribute]
	        public long LuminousIntensityExponent
	        {
	            get
	            {
	                var value = this;
	                return value.luminousIntensityExponent;
	            }
	            set
	            {
	                this.luminousIntensityExponent = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    /// <summary>
	    /// An IfcDirection is a vector defined by its direction ratios.
	    /// </summary>
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDirection4 : IfcGeometricRepresentationItem4, IIfcDoubleList, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
	    {
					
	    IfcCollection<Ifc4_Types.IfcReal4> directionRatios;
	        IfcCollection<double> IIfcDoubleList.GetValues()
	        {
	            return this.DirectionRatios.Select(a => a.Value);
	        }
	        
	        
	        [EntityAttribute]
	        [TypeReference(TargetType=typeof(Ifc4_Types.IfcReal4))]
	        public IfcCollection<Ifc4_Types.IfcReal4> DirectionRatios
	        {
	            get
	            {
	                var value = this;
	                return value.directionRatios;
	            }
	            set
	            {
	                this.directionRatios = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDiscreteAccessory4 : IfcElementComponent4
	    {
					
	    
	        private Ifc4_Types.IfcDiscreteAccessoryTypeEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDiscreteAccessoryTypeEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDiscreteAccessoryType4 : IfcElementComponentType4
	    {
					
	    
	        private Ifc4_Types.IfcDiscreteAccessoryTypeEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDiscreteAccessoryTypeEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionChamberElement4 : IfcDistributionFlowElement4
	    {
					
	    
	        private Ifc4_Types.IfcDistributionChamberElementTypeEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDistributionChamberElementTypeEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionChamberElementType4 : IfcDistributionFlowElementType4
	    {
					
	    
	        private Ifc4_Types.IfcDistributionChamberElementTypeEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDistributionChamberElementTypeEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionControlElement4 : IfcDistributionElement4
	    {
					
	        bool IsRelatedControlElement(Ifc4_Entities.IfcRelFlowControlElements4 a)
	        {
	            return (a.RelatedControlElements!=null)? (a.RelatedControlElements.Contains(this)) : false;
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionElement4 : IfcElement4
	    {
					
	        bool IsRelatedElement(Ifc4_Entities.IfcRelConnectsPortToElement4 a)
	        {
	            return (a.RelatedElement!=null)? (a.RelatedElement.Equals(this)) : false;
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionFlowElement4 : IfcDistributionElement4
	    {
					
	        bool IsRelatingFlowElement(Ifc4_Entities.IfcRelFlowControlElements4 a)
	        {
	            return (a.RelatingFlowElement!=null)? (a.RelatingFlowElement.Equals(this)) : false;
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionPort4 : IfcPort4
	    {
					
	    
	        private Ifc4_Types.IfcFlowDirectionEnum4? flowDirection;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcFlowDirectionEnum4? FlowDirection
	        {
	            get
	            {
	                var value = this;
	                return value.flowDirection;
	            }
	            set
	            {
	                this.flowDirection = value; 
	            }
	        }
	    
	        private Ifc4_Types.IfcDistributionPortTypeEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDistributionPortTypeEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    
	        private Ifc4_Types.IfcDistributionSystemEnum4? systemType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDistributionSystemEnum4? SystemType
	        {
	            get
	            {
	                var value = this;
	                return value.systemType;
	            }
	            set
	            {
	                this.systemType = value; 
	            }
	        }
	    }
	}
	
	namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
	{
	    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	    [ComVisible(false)]
	    public class IfcDistributionSystem4 : IfcSystem4
	    {
					
	    
	        private Ifc4_Types.IfcLabel4 longName;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcLabel4 LongName
	        {
	            get
	            {
	                var value = this;
	                return value.longName;
	            }
	            set
	            {
	                this.longName = value; 
	            }
	        }
	    
	        private Ifc4_Types.IfcDistributionSystemEnum4? predefinedType;
	        
	        [EntityAttribute]
	        public Ifc4_Types.IfcDistributionSystemEnum4? PredefinedType
	        {
	            get
	            {
	                var value = this;
	                return value.predefinedType;
	            }
	            set
	            {
	                this.predefinedType = value; 
	            }
	        }
	    }
	}
