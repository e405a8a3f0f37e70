using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelFillsElement : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingOpeningElement'. 
        /// </summary>
		[EntityField()]
		public IfcOpeningElement RelatingOpeningElement
		{
			get {return this.relatingOpeningElement;}
			set {this.relatingOpeningElement = value;}
		}
		private IfcOpeningElement relatingOpeningElement;        /// <summary>
        /// Get/Set instance of 'RelatedBuildingElement'. 
        /// </summary>
		[EntityField()]
		public IfcElement RelatedBuildingElement
		{
			get {return this.relatedBuildingElement;}
			set {this.relatedBuildingElement = value;}
		}
		private IfcElement relatedBuildingElement;
	} // end IfcRelFillsElement
} // end namespace
