using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	abstract public class IfcStructuralConnection4 : IfcStructuralItem4 {
		private IfcBoundaryCondition4 gbum;
		#region Properties
		/// <summary>
		/// An optional boundary condition that describes the applied support condition for this
		///    structural analysis model connection.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcBoundaryCondition4 AppliedCondition {
			get {
				return gbum;
			}
			set {
				gbum = value;
			}
		}
		#endregion
		#region Inverse Attributes
		/// <summary>
		/// Checks whether the given relationship connects a member to this structural connection.
		/// </summary>
		private bool ConnectedStructuralMember(IfcRelConnectsStructuralMember4 connectedStructuralMember) {
			IfcRelConnectsStructuralMember4 att0 = connectedStructuralMember;
			if((((object)att0.RelatedStructuralConnection) != null)) {
				IfcRelConnectsStructuralMember4 att = connectedStructuralMember;
				return  att.RelatedStructuralConnection.Equals((object)this);
			}
			else {
				return false;
			}
		}
		#endregion
	}
}
