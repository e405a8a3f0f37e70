namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcQuantityVolume : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPhysicalSimpleQuantity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcVolumeMeasure volumeValue;
        [ZenviNor.FileFormats.Ifc.IFC2X3.Metadata.DataMemberAttribute()]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcVolumeMeasure VolumeValue
        {
            get
            {
                return volumeValue;
            }
            set
            {
                volumeValue = value;
            }
        }
    }
}
