/*
 * Models an aggregation of one RelatingObject and a collection of RelatedObjects, both typed
 * IfcObjectDefinition4X3, on top of IfcRelDecomposes4X3. The properties pass values straight to
 * and from their fields, so nothing here stops the relating object from also appearing in the
 * collection.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAggregates4X3 : IfcRelDecomposes4X3
	{
		private IfcObjectDefinition4X3 relatingObject;
		private IfcCollection<IfcObjectDefinition4X3> relatedObjects;

		[EntityAttribute]
		public IfcObjectDefinition4X3 RelatingObject
		{
			get
			{
				return this.relatingObject;
			}
			set
			{
				this.relatingObject = value;
			}
		}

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
	}
}
