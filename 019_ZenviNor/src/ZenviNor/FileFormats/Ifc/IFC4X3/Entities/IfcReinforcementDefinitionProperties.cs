using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// An <code>IfcReinforcementDefinitionProperties</code> collects all reinforcement specifications of an individual reinforced structure.
	/// With the usage of this construct it is possible to change reinforcement specifications for the sub-elements without any changes to the general specifications.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcementDefinitionProperties : IfcPreDefinedPropertySet
	{
		private IfcLabel definitionType;
		private IfcCollection<IfcSectionReinforcementProperties> reinforcementSectionDefinitions;
		/// <summary>
		/// Identification of the full set of reinforcement specifications definitions (pool of specifications) for the selected type of element - used to distinguish the different stages of implementation.
		/// </summary>
		[IfcProperty]
		public IfcLabel DefinitionType { get => definitionType; set => definitionType = value; }
		/// <summary>
		/// Defines the rebars, plus mesh and general reinforcement attributes for each sub-element connected via the <code>IfcRelAssociatesReinforcementDefinition</code> relationship.
		/// </summary>
		[IfcProperty]
		[CollectionItemType(ItemType = typeof(IfcSectionReinforcementProperties))]
		public IfcCollection<IfcSectionReinforcementProperties> ReinforcementSectionDefinitions { get => reinforcementSectionDefinitions; set => reinforcementSectionDefinitions = value; }
	}
}
