namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.37 IfcRelConnectsWithEccentricity
	/// 
	/// Eccentricity between the structural member and the structural connection is defined using the IfcRelConnectsWithEccentricity relationship. It is a subtype of the more generic IfcRelConnectsStructuralMember.
	/// NOTE: Eccentricity is not part of the actual structural model, but influences the analytical model.
	/// It depends on the objects involved how conditions are identified:
	///  Circle with cross: denotes the relative location of two objects in 3D space (either by explicitly provided coordinates, relative placements or relative spatial relationships) 
	///  Point: denotes the surface location (i.e. the border points for the outline of the object) and ConnectionGeometry. 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsWithEccentricity2X3	:	IfcRelConnectsStructuralMember2X3	
	{
		#region Fields
		private IfcConnectionGeometry2X3 connectionConstraint;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Connection constraint for eccentricities based on connection geometry.
		/// Related schema element - see definition of "IfcRelConnectsWithEccentricity.CONNECTION_CONSTRAINT" within EXPRESS schema
		/// </summary>
		[EntityAttribute]
		public IfcConnectionGeometry2X3 ConnectionConstraint
		{
			get { return this.connectionConstraint; }
			set { this.connectionConstraint = value;}
		}
		#endregion
	}
}
