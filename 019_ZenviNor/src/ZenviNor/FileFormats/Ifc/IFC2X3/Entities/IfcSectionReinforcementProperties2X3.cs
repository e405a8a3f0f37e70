namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSectionReinforcementProperties2X3 : IfcEntityBase
    {
        private IfcLengthMeasure2X3 LongitudinalStartPositionInternal;
        private IfcLengthMeasure2X3 LongitudinalEndPositionInternal;
        private IfcLengthMeasure2X3 TransversePositionInternal;
        private IfcReinforcingBarRoleEnum2X3? ReinforcementRoleInternal;
        private IfcSectionProperties2X3 SectionDefinitionInternal;
        private IfcCollection<IfcReinforcementBarProperties2X3> CrossSectionReinforcementDefinitionsInternal;
        [EntityAttribute]
        public IfcLengthMeasure2X3 LongitudinalStartPosition { get => LongitudinalStartPositionInternal; set => LongitudinalStartPositionInternal = value; }
        [EntityAttribute]
        public IfcLengthMeasure2X3 LongitudinalEndPosition { get => LongitudinalEndPositionInternal; set => LongitudinalEndPositionInternal = value; }
        [EntityAttribute]
        public IfcLengthMeasure2X3 TransversePosition { get => TransversePositionInternal; set => TransversePositionInternal = value; }
        [EntityAttribute]
        public IfcReinforcingBarRoleEnum2X3? ReinforcementRole { get => ReinforcementRoleInternal; set => ReinforcementRoleInternal = value; }
        [EntityAttribute]
        public IfcSectionProperties2X3 SectionDefinition { get => SectionDefinitionInternal; set => SectionDefinitionInternal = value; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcReinforcementBarProperties2X3))]
        public IfcCollection<IfcReinforcementBarProperties2X3> CrossSectionReinforcementDefinitions { get => CrossSectionReinforcementDefinitionsInternal; set => CrossSectionReinforcementDefinitionsInternal = value; }
    }
}
