using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralCurveAction4 : IfcStructuralAction4 {
		private System.Nullable< IfcProjectedOrTrueLengthEnum4 > gbup;
		private System.Nullable< IfcStructuralCurveActivityTypeEnum4 > gbuq;
		#region Properties
		/// <summary>
		/// Flag indicating whether the lengths to be used within the computation of the structural
		///    action are the true (three dimensional) length or rather the projected (two dimensional)
		///    length.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcProjectedOrTrueLengthEnum4 > ProjectedOrTrue {
			get {
				return gbup;
			}
			set {
				gbup = value;
			}
		}
		/// <summary>
		/// Predefined type of the structural curve action.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcStructuralCurveActivityTypeEnum4 > PredefinedType {
			get {
				return gbuq;
			}
			set {
				gbuq = value;
			}
		}
		#endregion
	}
}
