namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyListValue : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSimpleProperty
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> listValues;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnit unit;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        [ZenviNor.FileFormats.Ifc.IFCListAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcValue> ListValues
        {
            get
            {
                return listValues;
            }
            set
            {
                listValues = value;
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
