namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcServiceLife2X3 : IfcControl2X3
    {
        private IfcServiceLifeTypeEnum2X3? ServiceLifeTypeInternal;
        private IfcTimeMeasure2X3 ServiceLifeDurationInternal;
        [EntityAttribute]
        public IfcServiceLifeTypeEnum2X3? ServiceLifeType { get => ServiceLifeTypeInternal; set => ServiceLifeTypeInternal = value; }
        [EntityAttribute]
        public IfcTimeMeasure2X3 ServiceLifeDuration { get => ServiceLifeDurationInternal; set => ServiceLifeDurationInternal = value; }
    }
}
