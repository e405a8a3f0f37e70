namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.33 IfcRelConnectsStructuralMember
	/// 
	/// The connection of structural members to connection nodes is established through the IfcRelConnectsStructuraMember relationship. A structural member, such as beam, column, slab or shell, may be connected to a connection point. The type of connection may be a particular IfcStructuralConnection, i.e. IfcPointConnection, IfcCurveConnection, IfctSurfaceConnection.
	/// NOTE: The assignment of supports to locations by, e.g. IfcRelConnectsStructuralMemberSupport, allows to use supports in such connections.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsStructuralMember2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcStructuralMember2X3 relatingStructuralMember;
 		private IfcStructuralConnection2X3 relatedStructuralConnection;
 		private IfcBoundaryCondition2X3 appliedCondition;
 		private IfcStructuralConnectionCondition2X3 additionalConditions;
 		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3 supportedLength;
 		private IfcAxis2Placement3D2X3 conditionCoordinateSystem;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Associated structural member entity.
		/// </summary>
		[EntityAttribute]
		public IfcStructuralMember2X3 RelatingStructuralMember
		{
			get { return this.relatingStructuralMember; }
			set { this.relatingStructuralMember = value;}
		}
		
		/// <summary>
		/// Associated structural connection.
		/// </summary>
		[EntityAttribute]
		public IfcStructuralConnection2X3 RelatedStructuralConnection
		{
			get { return this.relatedStructuralConnection; }
			set { this.relatedStructuralConnection = value;}
		}
		
		/// <summary>
		/// Applied boundary condition to a structural connection. If the boundary condition (support) is modeled discrete, and i.e. associated by a property set, then this link is not required. If this link is provided, then the element representing the boundary condition through an IfcRepresentationMap is used.
		/// </summary>
		[EntityAttribute]
		public IfcBoundaryCondition2X3 AppliedCondition
		{
			get { return this.appliedCondition; }
			set { this.appliedCondition = value;}
		}
		
		/// <summary>
		/// Additional freedoms or degrees of freedom, that apply only to the specific structural member. If this relationship does not point to a boundary condition resource, then the additional condition is provided in this relationship.
		/// </summary>
		[EntityAttribute]
		public IfcStructuralConnectionCondition2X3 AdditionalConditions
		{
			get { return this.additionalConditions; }
			set { this.additionalConditions = value;}
		}
		
		/// <summary>
		/// Indicates the supported length, where the related structural member is attached to the structural connection along a beam or column. It shall only be used for IfcPointConnections. This attribute is only used, if IfcSegmentIndexSelect is used without the segmentation parameter.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3 SupportedLength
		{
			get { return this.supportedLength; }
			set { this.supportedLength = value;}
		}
		
		/// <summary>
		/// Local coordinate system definition for the boundary condition. The X-axis represents the SELF axis.
		/// Related schema element - see definition of "IfcRelConnectsStructuralMember.COORDINATE_SYSTEM" within EXPRESS schema
		/// </summary>
		[EntityAttribute]
		public IfcAxis2Placement3D2X3 ConditionCoordinateSystem
		{
			get { return this.conditionCoordinateSystem; }
			set { this.conditionCoordinateSystem = value;}
		}
		#endregion
	}
}
