using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatedElements'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcProduct))]
		public IfcCollection<IfcProduct> RelatedElements
		{
			get {return this.relatedElements;}
			set {this.relatedElements = value;}
		}
		private IfcCollection<IfcProduct> relatedElements;        /// <summary>
        /// Get/Set instance of 'RelatingStructure'. 
        /// </summary>
		[EntityField()]
		public IfcSpatialStructureElement RelatingStructure
		{
			get {return this.relatingStructure;}
			set {this.relatingStructure = value;}
		}
		private IfcSpatialStructureElement relatingStructure;
	} // end IfcRelReferencedInSpatialStructure
} // end namespace
