using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionalExponents4X3 : IfcEntityBase
    {
        private long lengthExponent;
        
        private long massExponent;
        
        private long timeExponent;
        
        private long electricCurrentExponent;
        
        private long thermodynamicTemperatureExponent;
        
        private long amountOfSubstanceExponent;
        
        private long luminousIntensityExponent;
        
        [EntityAttribute]
        public long LengthExponent
        {
            get
            {
                return this.lengthExponent;
            }
            set
            {
                this.lengthExponent = value;
            }
        }
        
        [EntityAttribute]
        public long MassExponent
        {
            get
            {
                return this.massExponent;
            }
            set
            {
                this.massExponent = value;
            }
        }
        
        [EntityAttribute]
        public long TimeExponent
        {
            get
            {
                return this.timeExponent;
            }
            set
            {
                this.timeExponent = value;
            }
        }
        
        [EntityAttribute]
        public long ElectricCurrentExponent
        {
            get
            {
                return this.electricCurrentExponent;
            }
            set
            {
                this.electricCurrentExponent = value;
            }
        }
        
        [EntityAttribute]
        public long ThermodynamicTemperatureExponent
        {
            get
            {
                return this.thermodynamicTemperatureExponent;
            }
            set
            {
                this.thermodynamicTemperatureExponent = value;
            }
        }
        
        [EntityAttribute]
        public long AmountOfSubstanceExponent
        {
            get
            {
                return this.amountOfSubstanceExponent;
            }
            set
            {
                this.amountOfSubstanceExponent = value;
            }
        }
        
        [EntityAttribute]
        public long LuminousIntensityExponent
        {
            get
            {
                return this.luminousIntensityExponent;
            }
            set
            {
                this.luminousIntensityExponent = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Collections;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcDirection4X3 : IfcGeometricRepresentationItem4X3, IIfcDoubleList, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        
        private IfcCollection<Types.IfcReal4X3> directionRatios;
        
        IfcCollection<double> IIfcDoubleList.GetValues()
        {
            return DirectionRatios.Select(( Types.IfcReal4X3 i ) => i.Value);
        }



        [EntityAttribute]
        [TypeReference(TargetType = typeof(Types.IfcReal4X3))]
        public IfcCollection<Types.IfcReal4X3> DirectionRatios
        {
            get
            {
                return this.directionRatios;
            }
            set
            {
                this.directionRatios = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcDirectrixCurveSweptAreaSolid4X3 : IfcSweptAreaSolid4X3
    {
        private IfcCurve4X3 directrix;
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveMeasureSelect4X3 startParam;
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveMeasureSelect4X3 endParam;
        
        [EntityAttribute]
        public IfcCurve4X3 Directrix
        {
            get
            {
                return this.directrix;
            }
            set
            {
                this.directrix = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveMeasureSelect4X3 StartParam
        {
            get
            {
                return this.startParam;
            }
            set
            {
                this.startParam = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCurveMeasureSelect4X3 EndParam
        {
            get
            {
                return this.endParam;
            }
            set
            {
                this.endParam = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDiscreteAccessory4X3 : IfcElementComponent4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDiscreteAccessoryTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDiscreteAccessoryTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDiscreteAccessoryType4X3 : IfcElementComponentType4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDiscreteAccessoryTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDiscreteAccessoryTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionBoard4X3 : IfcFlowController4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionBoardTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionBoardTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionBoardType4X3 : IfcFlowControllerType4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionBoardTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionBoardTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionChamberElement4X3 : IfcDistributionFlowElement4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionChamberElementTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionChamberElementTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionChamberElementType4X3 : IfcDistributionFlowElementType4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionChamberElementTypeEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionChamberElementTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionControlElement4X3 : IfcDistributionElement4X3
    {
        private bool IsRelatedControlElement(IfcRelFlowControlElements4X3 relation)
        {
            return relation.RelatedControlElements != null && relation.RelatedControlElements.Contains(this);
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionElement4X3 : IfcElement4X3
    {
        private bool IsRelatedElement(IfcRelConnectsPortToElement4X3 relation)
        {
            return relation.RelatedElement != null && relation.RelatedElement.Equals(this);
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionFlowElement4X3 : IfcDistributionElement4X3
    {
        private bool IsRelatingFlowElement(IfcRelFlowControlElements4X3 relation)
        {
            return relation.RelatingFlowElement != null && relation.RelatingFlowElement.Equals(this);
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionPort4X3 : IfcPort4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFlowDirectionEnum4X3? flowDirection;
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionPortTypeEnum4X3? predefinedType;
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionSystemEnum4X3? systemType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcFlowDirectionEnum4X3? FlowDirection
        {
            get
            {
                return this.flowDirection;
            }
            set
            {
                this.flowDirection = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionPortTypeEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionSystemEnum4X3? SystemType
        {
            get
            {
                return this.systemType;
            }
            set
            {
                this.systemType = value;
            }
        }
    }
}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    
    
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionSystem4X3 : IfcSystem4X3
    {
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 longName;
        
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionSystemEnum4X3? predefinedType;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 LongName
        {
            get
            {
                return this.longName;
            }
            set
            {
                this.longName = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDistributionSystemEnum4X3? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
