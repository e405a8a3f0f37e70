using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcRelDefines : IfcRelationship
	{
        /// <summary>
        /// Get/Set instance of 'RelatedObjects'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcObject))]
		public IfcCollection<IfcObject> RelatedObjects
		{
			get {return this.relatedObjects;}
			set {this.relatedObjects = value;}
		}
		private IfcCollection<IfcObject> relatedObjects;
	} // end IfcRelDefines
} // end namespace
