using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// The IfcReference is used to provide references to external objects of any kind. Individual references might represent a book of a classification reference source, a specific table inside that book, a specific line inside that table, etc.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcReference : IfcEntityBase
	{
		private IfcIdentifier typeIdentifier;
		private IfcIdentifier attributeIdentifier;
		private IfcLabel instanceName;
		private IfcCollection<IfcInteger> listPositions;
		private IfcReference innerReference;
		/// <summary>
		/// Type identifier, either as encoded text or as an index.
		/// </summary>
		[IfcProperty]
		public IfcIdentifier TypeIdentifier { get => typeIdentifier; set => typeIdentifier = value; }
		/// <summary>
		/// Attribute identifier, or the array index of the attribute.
		/// </summary>
		[IfcProperty]
		public IfcIdentifier AttributeIdentifier { get => attributeIdentifier; set => attributeIdentifier = value; }
		/// <summary>
		/// Local identifier within the instance population - may be used to overwrite general references.
		/// </summary>
		[IfcProperty]
		public IfcLabel InstanceName { get => instanceName; set => instanceName = value; }
		/// <summary>
		/// A list of integer values, e.g. used to reference values within a table.
		/// </summary>
		[IfcProperty]
		[CollectionItemType(ItemType = typeof(IfcInteger))]
		public IfcCollection<IfcInteger> ListPositions { get => listPositions; set => listPositions = value; }
		/// <summary>
		/// Optional a further nested reference.
		/// </summary>
		[IfcProperty]
		public IfcReference InnerReference { get => innerReference; set => innerReference = value; }
	}
}
