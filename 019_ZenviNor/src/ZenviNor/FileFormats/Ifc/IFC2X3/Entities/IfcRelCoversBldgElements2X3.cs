namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.7 IfcRelCoversBldgElements
	/// 
	/// The IfcRelCoversBldgElements is used to cover a building element object (slab, wall, roof) with e.g. ceiling tiles, panels or claddings.
	/// 
	/// NOTE The usage is limited to the Covering subtypes, in order to exclude slabs and wallstandardcase which might refer to a building element by has rather the meaning of separator than that of a covering.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelCoversBldgElements2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcElement2X3 relatingBuildingElement;
 		private IfcCollection<IfcCovering2X3> relatedCoverings;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Building element that covers other elements.
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RelatingBuildingElement
		{
			get { return this.relatingBuildingElement; }
			set { this.relatingBuildingElement = value;}
		}
		
		/// <summary>
		/// Coverings that belong to a building element.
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
