namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.25 IfcRelDefinesByProperties
	/// 
	/// One application of classification is the association of internal and external standardized, or user defined properties and materials with Ifc objects (class IfcObject). Classification by properties intends to allow for the association of standardized and non-standardized properties and materials sets with Ifc objects, either directly by assigning ownership of the corresponding property sets to the Ifc object, or by indirect association, by assigning a property definition instance. 
	/// The association of property set definitions to Ifc objects is then established through the IfcRelDefinesByProperties relationship.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelDefinesByProperties2X3	:	IfcRelDefines2X3	
	{
		#region Fields
		private IfcPropertySetDefinition2X3 relatingPropertyDefinition;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Reference to property set definitions that are relevant to Ifc objects.
		/// </summary>
		[EntityAttribute]
		public IfcPropertySetDefinition2X3 RelatingPropertyDefinition
		{
			get { return this.relatingPropertyDefinition; }
			set { this.relatingPropertyDefinition = value;}
		}
		#endregion
	}
}
