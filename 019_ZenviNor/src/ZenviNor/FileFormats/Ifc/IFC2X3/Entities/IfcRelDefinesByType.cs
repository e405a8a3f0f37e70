using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelDefinesByType : IfcRelDefines
	{
        /// <summary>
        /// Get/Set instance of 'RelatingType'. 
        /// </summary>
		[EntityField()]
		public IfcTypeObject RelatingType
		{
			get {return this.relatingType;}
			set {this.relatingType = value;}
		}
		private IfcTypeObject relatingType;
	} // end IfcRelDefinesByType
} // end namespace
