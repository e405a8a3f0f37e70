using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>The IfcRelNests relationship is used to associate (usually atomic) objects to an assembly. The assembly is defined by an instance of IfcElementAssembly or an instance of a descendant of IfcElementAssembly. This entity is a concrete entity representing a kind of IfcRelDecomposes, which declares the general semantic of decomposition for all subtypes of IfcObjectDefinition.</para>
	/// <para>HISTORY: New entity in IFC2x2.</para>
	/// <para>IFC4 CHANGE: The intended use of the IfcRelNests relationship is clarified.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelNests : IfcRelDecomposes
	{
		private IfcObjectDefinition fkay;
		private IfcCollection<IfcObjectDefinition> fkaz;

		/// <summary>
		/// <para>IfcRelNests.RelatingObject: The element into which the assignment of IfcObjectDefinition (as RelatedObject) is decomposed.</para>
		/// </summary>
		[IfcAttribute]
		public IfcObjectDefinition RelatingObject
		{
			get
			{
				return this.fkay;
			}
			set
			{
				this.fkay = value;
			}
		}
		/// <summary>
		/// <para>IfcRelNests.RelatedObjects: The objects decomposing the RelatingObject, which usually are of type IfcObject.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcObjectDefinition))]
		public IfcCollection<IfcObjectDefinition> RelatedObjects
		{
			get
			{
				return this.fkaz;
			}
			set
			{
				this.fkaz = value;
			}
		}
	}
}
