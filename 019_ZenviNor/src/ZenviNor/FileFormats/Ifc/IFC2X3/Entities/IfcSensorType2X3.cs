namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSensorType2X3 : IfcDistributionControlElementType2X3
    {
        private IfcSensorTypeEnum2X3? PredefinedTypeInternal;
        [EntityAttribute]
        public IfcSensorTypeEnum2X3? PredefinedType { get => PredefinedTypeInternal; set => PredefinedTypeInternal = value; }
    }
}
