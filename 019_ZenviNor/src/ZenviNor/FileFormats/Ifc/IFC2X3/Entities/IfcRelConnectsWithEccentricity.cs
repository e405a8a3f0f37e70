using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>IFCDataModelGenerator 1.0.0.0</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember
	{
        /// <summary>
        /// Get/Set instance of 'ConnectionConstraint'. 
        /// </summary>
		[EntityField()]
		public IfcConnectionGeometry ConnectionConstraint
		{
			get {return this.connectionConstraint;}
			set {this.connectionConstraint = value;}
		}
		private IfcConnectionGeometry connectionConstraint;
	} // end IfcRelConnectsWithEccentricity
} // end namespace
