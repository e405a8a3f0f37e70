using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralCurveMember4 : IfcStructuralMember4 {
		private System.Nullable< IfcStructuralCurveMemberTypeEnum4 > gbus;
		private IfcDirection4 gbut;
		#region Properties
		/// <summary>
		/// Optional predefined type of the structural curve member.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcStructuralCurveMemberTypeEnum4 > PredefinedType {
			get {
				return gbus;
			}
			set {
				gbus = value;
			}
		}
		/// <summary>
		/// Direction giving the local axis orientation of the member.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcDirection4 Axis {
			get {
				return gbut;
			}
			set {
				gbut = value;
			}
		}
		#endregion
	}
}
