using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	abstract public class IfcStructuralActivity4 : IfcProduct4 {
		private IfcStructuralLoad4 gbue;
		private System.Nullable< IfcGlobalOrLocalEnum4 > gbuf;
		#region Properties
		/// <summary>
		/// Primary structural load being applied by that structural activity.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcStructuralLoad4 AppliedLoad {
			get {
				return gbue;
			}
			set {
				gbue = value;
			}
		}
		/// <summary>
		/// Designates whether the primary structural load of that structural activity
		///    is specified in global or local coordinates.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcGlobalOrLocalEnum4 > GlobalOrLocal {
			get {
				return gbuf;
			}
			set {
				gbuf = value;
			}
		}
		#endregion
		#region Inverse Attributes
		/// <summary>
		/// Checks whether the given relationship connects this structural activity.
		/// </summary>
		private bool ConnectedStructuralActivity(IfcRelConnectsStructuralActivity4 connectedStructuralActivity) {
			IfcRelConnectsStructuralActivity4 att0 = connectedStructuralActivity;
			if((((object)att0.RelatedStructuralActivity) != null)) {
				IfcRelConnectsStructuralActivity4 att = connectedStructuralActivity;
				return  att.RelatedStructuralActivity.Equals((object)this);
			}
			else {
				return false;
			}
		}
		#endregion
	}
}
