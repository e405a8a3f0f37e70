using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// A predefined property set for defining reinforcement layout criteria
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcementDefinitionProperties4 : IfcPreDefinedPropertySet4
    {
        private IfcLabel4 definitionType;

        private IfcCollection<IfcSectionReinforcementProperties4> reinforcementSectionDefinitions;

        /// <summary>
        /// Enumeration defining the definition type
        /// </summary>
        [EntityAttribute]
        public IfcLabel4 DefinitionType
        {
            get
            {
                return definitionType;
            }

            set
            {
                definitionType = value;
            }
        }

        /// <summary>
        /// List of reinforcement section definitions associated with the reinforcement definition
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcSectionReinforcementProperties4))]
        public IfcCollection<IfcSectionReinforcementProperties4> ReinforcementSectionDefinitions
        {
            get
            {
                return reinforcementSectionDefinitions;
            }

            set
            {
                reinforcementSectionDefinitions = value;
            }
        }
    }
}
