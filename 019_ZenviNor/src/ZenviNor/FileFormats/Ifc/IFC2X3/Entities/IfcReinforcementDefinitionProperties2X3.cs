using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcReinforcementDefinitionProperties2X3 : IfcPropertySetDefinition2X3
	{
		private IfcLabel2X3 definitionType;
		private IfcCollection<IfcSectionReinforcementProperties2X3> reinforcementSectionDefinitions;
		
		
		[EntityAttribute]
		public IfcLabel2X3 DefinitionType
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
		
		
		
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSectionReinforcementProperties2X3))]
		public IfcCollection<IfcSectionReinforcementProperties2X3> ReinforcementSectionDefinitions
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
