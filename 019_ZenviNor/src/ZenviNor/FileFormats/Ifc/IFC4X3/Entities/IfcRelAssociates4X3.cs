/*
 * Abstract base for association relationships. It holds only the RelatedObjects collection, whose
 * elements are IfcDefinitionSelect4X3 values rather than one entity class, and each subclass adds
 * the single thing they are associated with.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public abstract class IfcRelAssociates4X3 : IfcRelationship4X3
	{
		private IfcCollection<PredefinedTypes.IfcDefinitionSelect4X3> relatedObjects;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(PredefinedTypes.IfcDefinitionSelect4X3))]
		public IfcCollection<PredefinedTypes.IfcDefinitionSelect4X3> RelatedObjects
		{
			get
			{
				return this.relatedObjects;
			}
			set
			{
				this.relatedObjects = value;
			}
		}
	}
}
