using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralCurveConnection4 : IfcStructuralConnection4 {
		private IfcDirection4 gbur;
		#region Properties
		/// <summary>
		/// Direction of the axis of the curve connection.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcDirection4 Axis {
			get {
				return gbur;
			}
			set {
				gbur = value;
			}
		}
		#endregion
	}
}
