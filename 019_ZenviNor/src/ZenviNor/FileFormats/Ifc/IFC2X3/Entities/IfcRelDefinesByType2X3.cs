namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.27 IfcRelDefinesByType
	/// 
	/// Usually products belong to more than one type. With the IfcRelDefinesByType relationship objects can be directly linked to a certain entity of type IfcTypeObject. In addition, the IfcTypeObject entities can hold common attributes which only have to be specified once (e.g. type designation).
	/// In addition, the IfcTypeObject entities can hold common attributes which only have to be specified once (e.g. type designation). The instant list of related individual occurrences is derived from the RelatedObjects attribute of the IfcRelDefinesByType relationship.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelDefinesByType2X3	:	IfcRelDefines2X3	
	{
		#region Fields
		private IfcTypeObject2X3 relatingType;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Reference to basic common attributes which are shared by all objects of that type.
		/// </summary>
		[EntityAttribute]
		public IfcTypeObject2X3 RelatingType
		{
			get { return this.relatingType; }
			set { this.relatingType = value;}
		}
		#endregion
	}
}
