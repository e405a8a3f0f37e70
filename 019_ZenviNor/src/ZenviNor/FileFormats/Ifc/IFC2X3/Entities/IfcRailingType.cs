namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRailingType : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElementType
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRailingTypeEnum> predefinedType;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRailingTypeEnum> PredefinedType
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
