using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelOverridesProperties : IfcRelDefinesByProperties
	{
        /// <summary>
        /// Get/Set instance of 'OverridingProperties'. 
        /// </summary>
		[EntityField()]
		[CollectionItem(ItemType = typeof(IfcProperty))]
		public IfcCollection<IfcProperty> OverridingProperties
		{
			get {return this.overridingProperties;}
			set {this.overridingProperties = value;}
		}
		private IfcCollection<IfcProperty> overridingProperties;
	} // end IfcRelOverridesProperties
} // end namespace
