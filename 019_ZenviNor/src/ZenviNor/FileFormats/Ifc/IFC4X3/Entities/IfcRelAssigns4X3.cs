/*
 * Abstract base for assignment relationships. It holds the assigned RelatedObjects collection and
 * a RelatedObjectsType value, and each subclass adds the object they are assigned to. Both
 * properties store and return their fields with no checks.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;
	using PredefinedTypes = global::ZenviNor.FileFormats.Ifc.IFC4X3.Types;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public abstract class IfcRelAssigns4X3 : IfcRelationship4X3
	{
		private IfcCollection<IfcObjectDefinition4X3> relatedObjects;
		/// <summary>
		/// Kept apart from the collection; the setter does not compare it with the types of the
		/// objects actually held.
		/// </summary>
		private PredefinedTypes.IfcStrippedOptional4X3 relatedObjectsType;

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcObjectDefinition4X3))]
		public IfcCollection<IfcObjectDefinition4X3> RelatedObjects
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

		[EntityAttribute]
		public PredefinedTypes.IfcStrippedOptional4X3 RelatedObjectsType
		{
			get
			{
				return this.relatedObjectsType;
			}
			set
			{
				this.relatedObjectsType = value;
			}
		}
	}
}
