using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsPorts : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingPort'. 
        /// </summary>
		[EntityField()]
		public IfcPort RelatingPort
		{
			get {return this.relatingPort;}
			set {this.relatingPort = value;}
		}
		private IfcPort relatingPort;        /// <summary>
        /// Get/Set instance of 'RelatedPort'. 
        /// </summary>
		[EntityField()]
		public IfcPort RelatedPort
		{
			get {return this.relatedPort;}
			set {this.relatedPort = value;}
		}
		private IfcPort relatedPort;        /// <summary>
        /// Get/Set instance of 'RealizingElement'. 
        /// </summary>
		[EntityField()]
		public IfcElement RealizingElement
		{
			get {return this.realizingElement;}
			set {this.realizingElement = value;}
		}
		private IfcElement realizingElement;
	} // end IfcRelConnectsPorts
} // end namespace
