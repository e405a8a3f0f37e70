using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelDefinesByTemplate defines the relationship that assigns properties to objects within a type definition. Only basic properties are defined by a property set template that is related by IfcRelDefinesByTemplate. All occurrences of IfcObjectDefinition that are specified to use IfcRelDefinesByTemplate adopt the property set templates.</para>
	/// <para> <i>HISTORY: New entity in IFC4.</i></para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelDefinesByTemplate : IfcRelDefines
	{
		private IfcCollection<IfcPropertySetDefinition> fkak;
		private IfcPropertySetTemplate fkal;

		/// <summary>
		/// <para>IfcRelDefinesByTemplate.RelatedPropertySets : SET[1:?] OF IfcPropertySetDefinition: The assignment of an instance of type IfcPropertySet to this relationship.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcPropertySetDefinition))]
		public IfcCollection<IfcPropertySetDefinition> RelatedPropertySets
		{
			get
			{
				return this.fkak;
			}
			set
			{
				this.fkak = value;
			}
		}
		/// <summary>
		/// <para>IfcRelDefinesByTemplate.RelatingTemplate : IfcPropertySetTemplate: The assignment to an IfcPropertySetTemplate containing the specification of the properties associated with the objects.</para>
		/// </summary>
		[IfcAttribute]
		public IfcPropertySetTemplate RelatingTemplate
		{
			get
			{
				return this.fkal;
			}
			set
			{
				this.fkal = value;
			}
		}
	}
}
