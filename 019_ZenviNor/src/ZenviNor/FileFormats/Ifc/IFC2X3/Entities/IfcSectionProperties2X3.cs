namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using IfcProfileDef = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProfileDef2X3;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSectionProperties2X3 : IfcEntityBase
    {
        private IfcSectionTypeEnum2X3? SectionTypeInternal;
        private IfcProfileDef StartProfileInternal;
        private IfcProfileDef EndProfileInternal;
        [EntityAttribute]
        public IfcSectionTypeEnum2X3? SectionType { get => SectionTypeInternal; set => SectionTypeInternal = value; }
        [EntityAttribute]
        public IfcProfileDef StartProfile { get => StartProfileInternal; set => StartProfileInternal = value; }
        [EntityAttribute]
        public IfcProfileDef EndProfile { get => EndProfileInternal; set => EndProfileInternal = value; }
    }
}
