using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2x3.Analysis;
using ZenviNor.FileFormats.Ifc.IFC2x3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2x3.Helpers;
using ZenviNor.FileFormats.Ifc.IFC2x3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Parser;
using ZenviNor.FileFormats.Ifc.IFC4.Parser.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Schema;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Definitions;
using ZenviNor.FileFormats.Ifc.IFC4.Schema.Rules;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// Entity IfcReinforcementDefinitionProperties defined in IFC-Documentation.
	/// </summary>
	/// <remarks>
	/// <para><b>EXPRESS specification (Schema: IFC2X3_FINAL):</b></para>
	/// <code lang="express">
	/// ENTITY IfcReinforcementDefinitionProperties
	///   SUBTYPE OF (IfcPropertySetDefinition);
	///   DefinitionType: IfcLabel;
	///   ReinforcementSectionDefinitions: SET[1:?] OF IfcSectionReinforcementProperties;
	/// END_ENTITY;
	/// </code>
	/// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReinforcementDefinitionProperties : IfcPropertySetDefinition
	{
		/// <summary>
		/// Corresponds to IFC attribute DefinitionType.
		/// </summary>
		private IfcLabel definitionType = null;

		private IfcCollection<IfcSectionReinforcementProperties> reinforcementSectionDefinitions = null;

		/// <summary>
		/// Corresponds to IFC attribute DefinitionType.
		/// </summary>
		[IfcAttribute]
		public IfcLabel DefinitionType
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
		/// Corresponds to IFC attribute ReinforcementSectionDefinitions.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItem(ItemType = typeof(IfcSectionReinforcementProperties))]
		public IfcCollection<IfcSectionReinforcementProperties> ReinforcementSectionDefinitions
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
