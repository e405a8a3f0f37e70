using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsStructuralElement : IfcRelConnects
	{
        /// <summary>
        /// Get/Set instance of 'RelatingElement'. 
        /// </summary>
		[EntityField()]
		public IfcElement RelatingElement
		{
			get {return this.relatingElement;}
			set {this.relatingElement = value;}
		}
		private IfcElement relatingElement;        /// <summary>
        /// Get/Set instance of 'RelatedStructuralMember'. 
        /// </summary>
		[EntityField()]
		public IfcStructuralMember RelatedStructuralMember
		{
			get {return this.relatedStructuralMember;}
			set {this.relatedStructuralMember = value;}
		}
		private IfcStructuralMember relatedStructuralMember;
	} // end IfcRelConnectsStructuralElement
} // end namespace
