namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertySet : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertySetDefinition
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProperty> hasProperties;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        [ZenviNor.FileFormats.Ifc.IFCListAttribute(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProperty))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProperty> HasProperties
        {
            get
            {
                return hasProperties;
            }
            set
            {
                hasProperties = value;
            }
        }
    }
}
