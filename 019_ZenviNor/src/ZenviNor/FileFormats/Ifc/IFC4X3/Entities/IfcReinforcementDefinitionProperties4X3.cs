using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcementDefinitionProperties4X3 : IfcPreDefinedPropertySet4X3
    { 
        private IfcLabel4X3 definitionType;
        [EntityAttribute]
		public IfcLabel4X3 DefinitionType {
			get {
				return this.definitionType;
			}
			set {
                this.definitionType = value;
			}
		}        
        private IfcCollection<IfcSectionReinforcementProperties4X3> reinforcementSectionDefinitions;
        [TypeReference(TargetType = typeof(IfcSectionReinforcementProperties4X3))]
        [EntityAttribute]
		public IfcCollection<IfcSectionReinforcementProperties4X3> ReinforcementSectionDefinitions {
			get {
				return this.reinforcementSectionDefinitions;
			}
			set {
                this.reinforcementSectionDefinitions = value;
			}
		}
    }
}
