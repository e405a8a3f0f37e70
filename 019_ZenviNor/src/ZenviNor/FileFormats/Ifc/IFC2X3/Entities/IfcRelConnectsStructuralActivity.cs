using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsStructuralActivity : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingElement'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralActivityAssignmentSelect RelatingElement
		{
			get {return this.relatingElement;}
			set {this.relatingElement = value;}
		}
		private IfcStructuralActivityAssignmentSelect relatingElement;        /// <summary>
        /// Get/Set instance of 'RelatedStructuralActivity'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralActivity RelatedStructuralActivity
		{
			get {return this.relatedStructuralActivity;}
			set {this.relatedStructuralActivity = value;}
		}
		private IfcStructuralActivity relatedStructuralActivity;
	} // end IfcRelConnectsStructuralActivity
} // end namespace
