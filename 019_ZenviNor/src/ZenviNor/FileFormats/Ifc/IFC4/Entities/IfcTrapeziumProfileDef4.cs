namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTrapeziumProfileDef4 : IfcParameterizedProfileDef4, IIfcNumericEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 bottomXDim;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 topXDim;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 yDim;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4 topXOffset;
        
        double IIfcNumericEntity.GetX()
        {
            return this.BottomXDim.Value.Value;
        }
        
        double IIfcNumericEntity.GetY()
        {
            return this.YDim.Value.Value;
        }
        
        double IIfcNumericEntity.GetZ()
        {
            return this.TopXOffset.Value;
        }
        
        double IIfcNumericEntity.GetW()
        {
            return this.TopXDim.Value.Value;
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 BottomXDim
        {
            get
            {
                return this.bottomXDim;
            }
            set
            {
                this.bottomXDim = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 TopXDim
        {
            get
            {
                return this.topXDim;
            }
            set
            {
                this.topXDim = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 YDim
        {
            get
            {
                return this.yDim;
            }
            set
            {
                this.yDim = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure4 TopXOffset
        {
            get
            {
                return this.topXOffset;
            }
            set
            {
                this.topXOffset = value;
            }
        }
    }
}
