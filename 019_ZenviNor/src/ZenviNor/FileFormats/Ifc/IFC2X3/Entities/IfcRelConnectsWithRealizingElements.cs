using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
	{
        /// <summary>
        /// Get/Set instance of 'RealizingElements'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcElement))]
		public IfcCollection<IfcElement> RealizingElements
		{
			get {return this.realizingElements;}
			set {this.realizingElements = value;}
		}
		private IfcCollection<IfcElement> realizingElements;        /// <summary>
        /// Get/Set instance of 'ConnectionType'. 
        /// </summary>
		[EntityField()]
		public IfcLabel ConnectionType
		{
			get {return this.connectionType;}
			set {this.connectionType = value;}
		}
		private IfcLabel connectionType;
	} // end IfcRelConnectsWithRealizingElements
} // end namespace
