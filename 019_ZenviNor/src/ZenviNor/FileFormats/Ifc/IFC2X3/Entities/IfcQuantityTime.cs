namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityTime : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure timeValue;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTimeMeasure TimeValue
        {
            get
            {
                return timeValue;
            }
            set
            {
                timeValue = value;
            }
        }
    }
}
