namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.34 IfcRelConnectsStructuralElement
	/// 
	/// The internal structural members in a structural analysis model are connected to their physical building elements through the IfcRelConnectsStructuralElement relationship.
	/// The  IfcRelConnectsStructuralElement relationship is applicable for an internal structural member, only. For external structural members the related physical member can be looked up via the IsDecomposedBy relationship established through IfcRelDecomposes.
	/// The connection of a structural member to the building element together with the connection of the structural member to the structural connection model, allows to identify connections between a building element (e.g. wall) and a structural model element (e.g. shear-wall).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsStructuralElement2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcElement2X3 relatingElement;
 		private IfcStructuralMember2X3 relatedStructuralMember;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Associated physical building element entity.
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RelatingElement
		{
			get { return this.relatingElement; }
			set { this.relatingElement = value;}
		}
		
		/// <summary>
		/// Associated internal structural member (analysis model).
		/// </summary>
		[EntityAttribute]
		public IfcStructuralMember2X3 RelatedStructuralMember
		{
			get { return this.relatedStructuralMember; }
			set { this.relatedStructuralMember = value;}
		}
		#endregion
	}
}
