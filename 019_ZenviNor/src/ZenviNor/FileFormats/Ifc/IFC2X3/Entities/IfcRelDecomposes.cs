using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcRelDecomposes : IfcRelationship
	{
        /// <summary>
        /// Get/Set instance of 'RelatingObject'. 
        /// </summary>
		[EntityField()]
		public IfcObjectDefinition RelatingObject
		{
			get {return this.relatingObject;}
			set {this.relatingObject = value;}
		}
		private IfcObjectDefinition relatingObject;        /// <summary>
        /// Get/Set instance of 'RelatedObjects'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcObjectDefinition))]
		public IfcCollection<IfcObjectDefinition> RelatedObjects
		{
			get {return this.relatedObjects;}
			set {this.relatedObjects = value;}
		}
		private IfcCollection<IfcObjectDefinition> relatedObjects;
	} // end IfcRelDecomposes
} // end namespace
