namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceType : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowControllerType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcProtectiveDeviceTypeEnum> predefinedType;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcProtectiveDeviceTypeEnum> PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
    }
}
