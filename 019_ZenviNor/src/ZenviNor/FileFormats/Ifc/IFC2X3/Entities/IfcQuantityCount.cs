namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityCount : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCountMeasure countValue;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCountMeasure CountValue
        {
            get
            {
                return countValue;
            }
            set
            {
                countValue = value;
            }
        }
    }
}
