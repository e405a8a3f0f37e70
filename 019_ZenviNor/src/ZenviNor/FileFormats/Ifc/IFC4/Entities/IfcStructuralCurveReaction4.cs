using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralCurveReaction4 : IfcStructuralReaction4 {
		private System.Nullable< IfcStructuralCurveActivityTypeEnum4 > gbuu;
		#region Properties
		/// <summary>
		/// Predefined type of the structural curve reaction.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcStructuralCurveActivityTypeEnum4 > PredefinedType {
			get {
				return gbuu;
			}
			set {
				gbuu = value;
			}
		}
		#endregion
	}
}
