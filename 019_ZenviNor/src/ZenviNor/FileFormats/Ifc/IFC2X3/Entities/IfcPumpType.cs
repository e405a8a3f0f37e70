namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPumpType : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFlowMovingDeviceType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPumpTypeEnum> predefinedType;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPumpTypeEnum> PredefinedType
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
