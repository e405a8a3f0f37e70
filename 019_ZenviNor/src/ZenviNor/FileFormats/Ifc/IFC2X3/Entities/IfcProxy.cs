namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProxy : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectTypeEnum> proxyType;
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel tag;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcObjectTypeEnum> ProxyType
        {
            get
            {
                return proxyType;
            }
            set
            {
                proxyType = value;
            }
        }
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
    }
}
