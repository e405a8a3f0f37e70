using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelProjectsElement : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingElement'. 
        /// </summary>
		[EntityField()]
		public IfcElement RelatingElement
		{
			get {return this.relatingElement;}
			set {this.relatingElement = value;}
		}
		private IfcElement relatingElement;        /// <summary>
        /// Get/Set instance of 'RelatedFeatureElement'. 
        /// </summary>
		[EntityField()]
		public IfcFeatureElementAddition RelatedFeatureElement
		{
			get {return this.relatedFeatureElement;}
			set {this.relatedFeatureElement = value;}
		}
		private IfcFeatureElementAddition relatedFeatureElement;
	} // end IfcRelProjectsElement
} // end namespace
