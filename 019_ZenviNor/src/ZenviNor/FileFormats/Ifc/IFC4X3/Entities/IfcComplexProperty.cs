/*
 * Property made of other properties: it pairs a usage identifier with a collection of nested
 * IfcProperty items. Because IfcComplexProperty is itself an IfcProperty, complex properties can
 * nest inside one another.
 */
using ZenviNor.FileFormats.Ifc.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcComplexProperty : IfcProperty
	{
		Types.IfcIdentifier usageName;
		/// <summary>
		/// Null until assigned; nothing here creates an empty collection.
		/// </summary>
		IfcCollection<IfcProperty> hasProperties;
		
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember] public Types.IfcIdentifier UsageName { get { return usageName; } set { usageName = value; } }
		[global::ZenviNor.FileFormats.Ifc.IfcEntityMember]
		[global::ZenviNor.FileFormats.Ifc.IfcCollectionItem(ItemType = typeof(IfcProperty))]
		public IfcCollection<IfcProperty> HasProperties { get { return hasProperties; } set { hasProperties = value; } }
	}
}
