namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.36 IfcRelConnectsStructuralActivity
	/// 
	/// Structural activity, such as a loading condition, may be assigned to its associated building structural element through the IfcRelConnectsStructuralActivity relationship. It is used to associate structural activities to structural element types.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsStructuralActivity2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcStructuralActivityAssignmentSelect2X3 relatingElement;
 		private IfcStructuralActivity2X3 relatedStructuralActivity;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Associated structural member entity.
		/// </summary>
		[EntityAttribute]
		public IfcStructuralActivityAssignmentSelect2X3 RelatingElement
		{
			get { return this.relatingElement; }
			set { this.relatingElement = value;}
		}
		
		/// <summary>
		/// Associated structural activity definition.
		/// </summary>
		[EntityAttribute]
		public IfcStructuralActivity2X3 RelatedStructuralActivity
		{
			get { return this.relatedStructuralActivity; }
			set { this.relatedStructuralActivity = value;}
		}
		#endregion
	}
}
