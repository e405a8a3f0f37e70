namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityLength : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure lengthValue;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure LengthValue
        {
            get
            {
                return lengthValue;
            }
            set
            {
                lengthValue = value;
            }
        }
    }
}
