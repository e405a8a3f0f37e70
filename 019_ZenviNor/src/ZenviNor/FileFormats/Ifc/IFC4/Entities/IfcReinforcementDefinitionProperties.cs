using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReinforcementDefinitionProperties
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReinforcementDefinitionProperties : IfcPreDefinedPropertySet
    {

        private IfcLabel definitionType;

        /// <summary>
        /// Corresponds to IFC inline IfcLabel
        /// </summary>
        [Order]
        public IfcLabel DefinitionType
        {
            get
            {
                return this.definitionType;
            }
            set
            {
                definitionType = value;
            }
        }

        private IfcCollection<IfcSectionReinforcementProperties> reinforcementSectionDefinitions;

        /// <summary>
        /// Corresponds to IFC inline SET [1:3] OF IfcSectionReinforcementProperties
        /// </summary>
        [Order]
        [InverseProperty(TargetEntityType = typeof(IfcSectionReinforcementProperties))]
        public IfcCollection<IfcSectionReinforcementProperties> ReinforcementSectionDefinitions
        {
            get
            {
                return this.reinforcementSectionDefinitions;
            }
            set
            {
                reinforcementSectionDefinitions = value;
            }
        }

    } // end IfcReinforcementDefinitionProperties   
}
