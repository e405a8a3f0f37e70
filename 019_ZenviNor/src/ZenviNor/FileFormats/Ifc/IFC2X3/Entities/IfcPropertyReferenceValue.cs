namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPropertyReferenceValue : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSimpleProperty
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel usageName;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectReferenceSelect propertyReference;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel UsageName
        {
            get
            {
                return usageName;
            }
            set
            {
                usageName = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectReferenceSelect PropertyReference
        {
            get
            {
                return propertyReference;
            }
            set
            {
                propertyReference = value;
            }
        }
    }
}
