namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public abstract class IfcTimeSeries4 : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 name;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 description;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 startTime;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 endTime;
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeSeriesDataTypeEnum4> timeSeriesDataType;
        
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDataOriginEnum4> dataOrigin;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 userDefinedDataOrigin;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit4 unit;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }
        
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeSeriesDataTypeEnum4> TimeSeriesDataType
        {
            get
            {
                return this.timeSeriesDataType;
            }
            set
            {
                this.timeSeriesDataType = value;
            }
        }
        
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDataOriginEnum4> DataOrigin
        {
            get
            {
                return this.dataOrigin;
            }
            set
            {
                this.dataOrigin = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 UserDefinedDataOrigin
        {
            get
            {
                return this.userDefinedDataOrigin;
            }
            set
            {
                this.userDefinedDataOrigin = value;
            }
        }
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit4 Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
            }
        }
        
        private bool IsRelatedResource(IfcExternalReferenceRelationship4 relationship)
        {
            if ((relationship.RelatedResourceObjects != null))
            {
                return relationship.RelatedResourceObjects.Select<object>(i=> i.Value).Contains(this);
            }
            return false;
        }
    }
}
