namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.5 IfcRelCoversSpaces
	/// 
	/// e.g. Associating a ceiling tile to a space, so that the ceiling tiles floats in the space.
	/// Association of coverings to a space object, e.g. in order to attach ceilings to a space, uses the IfcRelCoversSpaces relationship.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelCoversSpaces2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcSpace2X3 relatedSpace;
 		private IfcCollection<IfcCovering2X3> relatedCoverings;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Space that is covered by e.g. a ceiling.
		/// </summary>
		[EntityAttribute]
		public IfcSpace2X3 RelatedSpace
		{
			get { return this.relatedSpace; }
			set { this.relatedSpace = value;}
		}
		
		/// <summary>
		/// List of the all Coverings (i.e. ceilings) that are attached to a space.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCovering2X3))]
		public IfcCollection<IfcCovering2X3> RelatedCoverings
		{
			get { return this.relatedCoverings; }
			set { this.relatedCoverings = value;}
		}
		#endregion
	}
}
