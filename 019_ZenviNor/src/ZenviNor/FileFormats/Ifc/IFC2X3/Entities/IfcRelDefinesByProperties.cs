using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelDefinesByProperties : IfcRelDefines
	{
        /// <summary>
        /// Get/Set instance of 'RelatingPropertyDefinition'. 
        /// </summary>
		[EntityField()]
		public IfcPropertySetDefinition RelatingPropertyDefinition
		{
			get {return this.relatingPropertyDefinition;}
			set {this.relatingPropertyDefinition = value;}
		}
		private IfcPropertySetDefinition relatingPropertyDefinition;
	} // end IfcRelDefinesByProperties
} // end namespace
