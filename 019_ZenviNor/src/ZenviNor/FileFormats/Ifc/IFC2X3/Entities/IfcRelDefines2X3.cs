namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.24 IfcRelDefines
	/// 
	/// An IfcObjectDefinition can be defined in different ways to Ifc objects. Such definitions are established through specializations of the generalized IfcRelDefines relationship. 
	/// NOTE  Supertype of IfcRelDefinesByProperties, IfcRelDefinesByType. The use of this relationship in an exchange specification, will be restricted to the subtypes.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcRelDefines2X3	:	IfcRelationship2X3	
	{
		#region Fields
		private IfcCollection<IfcObject2X3> relatedObjects;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Reference to Ifc objects to which a definition will be assigned. For IfcRelDefinesByType, a single object may obtain only one type with QUERY(IfcRelDefinesByType.RelatedObjects).
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObject2X3))]
		public IfcCollection<IfcObject2X3> RelatedObjects
		{
			get { return this.relatedObjects; }
			set { this.relatedObjects = value;}
		}
		#endregion
	}
}
