using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralAnalysisModel4 : IfcSystem4 {
		private System.Nullable< IfcAnalysisModelTypeEnum4 > gbuh;
		private IfcAxis2Placement3D4 gbui;
		private IfcCollection< IfcStructuralLoadGroup4 > gbuj;
		private IfcCollection< IfcStructuralResultGroup4 > gbuk;
		private IfcObjectPlacement4 gbul;
		#region Properties
		/// <summary>
		/// Identifies the predefined type of the structural analysis model.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcAnalysisModelTypeEnum4 > PredefinedType {
			get {
				return gbuh;
			}
			set {
				gbuh = value;
			}
		}
		/// <summary>
		/// Optionally defines the placement of the plane of a planar structural analysis model
		///    using an axis placement.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcAxis2Placement3D4 OrientationOf2DPlane {
			get {
				return gbui;
			}
			set {
				gbui = value;
			}
		}
		/// <summary>
		/// Defines the load groups applied to the structural analysis model.
		/// </summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcStructuralLoadGroup4))]
		public IfcCollection< IfcStructuralLoadGroup4 > LoadedBy {
			get {
				return gbuj;
			}
			set {
				gbuj = value;
			}
		}
		/// <summary>
		/// Defines the result groups linked with the structural analysis model.
		/// </summary>
		[EntityAttributeAttribute()]
		[TypeReference(TargetType = typeof(IfcStructuralResultGroup4))]
		public IfcCollection< IfcStructuralResultGroup4 > HasResults {
			get {
				return gbuk;
			}
			set {
				gbuk = value;
			}
		}
		/// <summary>
		/// Object placement shared by the whole structural analysis model.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcObjectPlacement4 SharedPlacement {
			get {
				return gbul;
			}
			set {
				gbul = value;
			}
		}
		#endregion
	}
}
