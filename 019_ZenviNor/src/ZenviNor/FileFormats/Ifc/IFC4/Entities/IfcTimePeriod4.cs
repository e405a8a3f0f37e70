namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcTimePeriod4 : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime4 startTime;
        
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime4 endTime;
        
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime4 StartTime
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
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTime4 EndTime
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
    }
}
