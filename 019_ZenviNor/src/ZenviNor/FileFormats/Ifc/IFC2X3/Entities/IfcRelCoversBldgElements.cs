using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelCoversBldgElements : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingBuildingElement'. 
        /// </summary>
		[EntityField()]
		public IfcElement RelatingBuildingElement
		{
			get {return this.relatingBuildingElement;}
			set {this.relatingBuildingElement = value;}
		}
		private IfcElement relatingBuildingElement;        /// <summary>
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
	} // end IfcRelCoversBldgElements
} // end namespace
