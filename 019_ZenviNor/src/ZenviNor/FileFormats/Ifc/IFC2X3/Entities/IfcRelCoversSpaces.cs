using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelCoversSpaces : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatedSpace'. 
        /// </summary>
		[EntityField()]
		public IfcSpace RelatedSpace
		{
			get {return this.relatedSpace;}
			set {this.relatedSpace = value;}
		}
		private IfcSpace relatedSpace;        /// <summary>
        /// Get/Set instance of 'RelatedCoverings'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcCovering))]
		public IfcCollection<IfcCovering> RelatedCoverings
		{
			get {return this.relatedCoverings;}
			set {this.relatedCoverings = value;}
		}
		private IfcCollection<IfcCovering> relatedCoverings;
	} // end IfcRelCoversSpaces
} // end namespace
