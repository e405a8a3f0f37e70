namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRamp : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElement
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRampTypeEnum> shapeType;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRampTypeEnum> ShapeType
        {
            get
            {
                return shapeType;
            }
            set
            {
                shapeType = value;
            }
        }
    }
}
