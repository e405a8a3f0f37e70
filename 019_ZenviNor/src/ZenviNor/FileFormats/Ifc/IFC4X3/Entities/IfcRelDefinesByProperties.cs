using System;
using System.Linq;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelDefinesByProperties defines the relationship that assigns properties to objects. The properties are defined by a property set that is related by IfcRelDefinesByProperties. All occurrences of IfcObjectDefinition that are assigned to IfcRelDefinesByProperties adopt the property set.</para>
	/// <para>IFC4 CHANGE: Attribute RelatedObjects increased from IfcObject in IFC2x3 to IfcObjectDefinition in IFC4 in order to serve whole occurance/type hierarchy.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelDefinesByProperties : IfcRelDefines
	{
		private IfcCollection<IfcObjectDefinition> fkai;
		private IfcPropertySetDefinitionSelect fkaj;

		/// <summary>
		/// <para>IfcRelDefinesByProperties.RelatedObjects : SET[1:?] OF IfcObjectDefinition: The assignment of an instance of type IfcObjectDefinition to this relationship.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcObjectDefinition))]
		public IfcCollection<IfcObjectDefinition> RelatedObjects
		{
			get
			{
				return this.fkai;
			}
			set
			{
				this.fkai = value;
			}
		}
		/// <summary>
		/// <para>IfcRelDefinesByProperties.RelatingPropertyDefinition : IfcPropertySetDefinition or IfcPreDefinedProperties: The assignment to an instance of type IfcPropertySetDefinition or IfcPreDefinedProperties that defines the relationship to a set of properties associated with the objects.</para>
		/// </summary>
		[IfcAttribute]
		public IfcPropertySetDefinitionSelect RelatingPropertyDefinition
		{
			get
			{
				return this.fkaj;
			}
			set
			{
				this.fkaj = value;
			}
		}
	}
}
