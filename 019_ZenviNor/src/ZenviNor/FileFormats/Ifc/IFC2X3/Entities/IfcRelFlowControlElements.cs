using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelFlowControlElements : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatedControlElements'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcDistributionControlElement))]
		public IfcCollection<IfcDistributionControlElement> RelatedControlElements
		{
			get {return this.relatedControlElements;}
			set {this.relatedControlElements = value;}
		}
		private IfcCollection<IfcDistributionControlElement> relatedControlElements;        /// <summary>
        /// Get/Set instance of 'RelatingFlowElement'. 
        /// </summary>
		[EntityField()]
		public IfcDistributionFlowElement RelatingFlowElement
		{
			get {return this.relatingFlowElement;}
			set {this.relatingFlowElement = value;}
		}
		private IfcDistributionFlowElement relatingFlowElement;
	} // end IfcRelFlowControlElements
} // end namespace
