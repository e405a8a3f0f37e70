namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToProcess : IfcRelAssigns
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProcessSelect relatingProcess;
        private IfcMeasureWithUnit quantityInProcess;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProcessSelect RelatingProcess
        {
            get
            {
                return this.relatingProcess;
            }
            set
            {
                this.relatingProcess = value;
            }
        }
        
        [IfcAttribute]
        public IfcMeasureWithUnit QuantityInProcess
        {
            get
            {
                return this.quantityInProcess;
            }
            set
            {
                this.quantityInProcess = value;
            }
        }
    }
}
