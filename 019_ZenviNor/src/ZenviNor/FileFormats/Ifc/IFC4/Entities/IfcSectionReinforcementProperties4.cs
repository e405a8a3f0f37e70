using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionReinforcementProperties4 : IfcPreDefinedProperties4
    {

        private IfcLengthMeasure4 longitudinalStartPosition;
        private IfcLengthMeasure4 longitudinalEndPosition;
        private IfcLengthMeasure4 transversePosition;
        private IfcReinforcingBarRoleEnum4? reinforcementRole;
        private IfcSectionProperties4 sectionDefinition;
        private IfcCollection<IfcReinforcementBarProperties4> crossSectionReinforcementDefinitions;


        [EntityAttribute]
        public IfcLengthMeasure4 LongitudinalStartPosition
        {
            get { return this.longitudinalStartPosition; }
            set { this.longitudinalStartPosition = value; }
        }
        [EntityAttribute]
        public IfcLengthMeasure4 LongitudinalEndPosition
        {
            get { return this.longitudinalEndPosition; }
            set { this.longitudinalEndPosition = value; }
        }
        [EntityAttribute]
        public IfcLengthMeasure4 TransversePosition
        {
            get { return this.transversePosition; }
            set { this.transversePosition = value; }
        }
        [EntityAttribute]
        public IfcReinforcingBarRoleEnum4? ReinforcementRole
        {
            get { return this.reinforcementRole; }
            set { this.reinforcementRole = value; }
        }
        [EntityAttribute]
        public IfcSectionProperties4 SectionDefinition
        {
            get { return this.sectionDefinition; }
            set { this.sectionDefinition = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcReinforcementBarProperties4))]
        public IfcCollection<IfcReinforcementBarProperties4> CrossSectionReinforcementDefinitions
        {
            get { return this.crossSectionReinforcementDefinitions; }
            set { this.crossSectionReinforcementDefinitions = value; }
        }
    }
}
