namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityArea : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure areaValue;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure AreaValue
        {
            get
            {
                return areaValue;
            }
            set
            {
                areaValue = value;
            }
        }
    }
}
