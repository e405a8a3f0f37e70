namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySingleValue : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSimpleProperty
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue nominalValue;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit unit;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue NominalValue
        {
            get
            {
                return nominalValue;
            }
            set
            {
                nominalValue = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }
    }
}
