namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.10 IfcRelDecomposes
	/// 
	/// Decomposition relationships are used to identify and name those objects that are a part of the decomposition of an entire overall object. Decomposition may be hierarchical, that is, lower level objects may themselves be part of yet a lower level of a decomposition. A unique instance of the IfcRelDecomposes relationship is created for each direct decompositional sub-relationship (i.e. the  hierarchy of decomposition is not assumed to automatically relate to direct decomposition relationship). Decomposition is the combination of elements into a larger object.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcRelDecomposes2X3	:	IfcRelationship2X3	
	{
		#region Fields
		private IfcObjectDefinition2X3 relatingObject;
 		private IfcCollection<IfcObjectDefinition2X3> relatedObjects;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// The overall object as a whole, such as a building storey floor slab since it relates to its contained penetrations and openings.
		/// </summary>
		[EntityAttribute]
		public IfcObjectDefinition2X3 RelatingObject
		{
			get { return this.relatingObject; }
			set { this.relatingObject = value;}
		}
		
		/// <summary>
		/// The collection of individual objects making up the whole, such as to the individual wall openings.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjectDefinition2X3))]
		public IfcCollection<IfcObjectDefinition2X3> RelatedObjects
		{
			get { return this.relatedObjects; }
			set { this.relatedObjects = value;}
		}
		#endregion
	}
}
