using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralLoadLinearForce4 : IfcStructuralLoadStatic4 {
		private IfcLinearForceMeasure4 gbvh;
		private IfcLinearForceMeasure4 gbvi;
		private IfcLinearForceMeasure4 gbvj;
		private IfcLinearMomentMeasure4 gbvk;
		private IfcLinearMomentMeasure4 gbvl;
		private IfcLinearMomentMeasure4 gbvm;
		#region Properties
		/// <summary>
		/// Applied linear force along the x axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearForceMeasure4 LinearForceX {
			get {
				return gbvh;
			}
			set {
				gbvh = value;
			}
		}
		/// <summary>
		/// Applied linear force along the y axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearForceMeasure4 LinearForceY {
			get {
				return gbvi;
			}
			set {
				gbvi = value;
			}
		}
		/// <summary>
		/// Applied linear force along the z axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearForceMeasure4 LinearForceZ {
			get {
				return gbvj;
			}
			set {
				gbvj = value;
			}
		}
		/// <summary>
		/// Applied linear moment about the x axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearMomentMeasure4 LinearMomentX {
			get {
				return gbvk;
			}
			set {
				gbvk = value;
			}
		}
		/// <summary>
		/// Applied linear moment about the y axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearMomentMeasure4 LinearMomentY {
			get {
				return gbvl;
			}
			set {
				gbvl = value;
			}
		}
		/// <summary>
		/// Applied linear moment about the z axis.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLinearMomentMeasure4 LinearMomentZ {
			get {
				return gbvm;
			}
			set {
				gbvm = value;
			}
		}
		#endregion
	}
}
