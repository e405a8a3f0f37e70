using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcStructuralLoadGroup4 : IfcGroup4 {
		private System.Nullable< IfcLoadGroupTypeEnum4 > gbva;
		private System.Nullable< IfcActionTypeEnum4 > gbvb;
		private System.Nullable< IfcActionSourceTypeEnum4 > gbvc;
		private IfcRatioMeasure4 gbvd;
		private IfcLabel4 gbve;
		#region Properties
		/// <summary>
		/// Predefined type of the structural load group, given as a value of IfcLoadGroupTypeEnum.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcLoadGroupTypeEnum4 > PredefinedType {
			get {
				return gbva;
			}
			set {
				gbva = value;
			}
		}
		/// <summary>
		/// Type of actions in the group, given as a value of IfcActionTypeEnum.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcActionTypeEnum4 > ActionType {
			get {
				return gbvb;
			}
			set {
				gbvb = value;
			}
		}
		/// <summary>
		/// Source of actions in the group, given as a value of IfcActionSourceTypeEnum.
		/// </summary>
		[EntityAttributeAttribute()]
		public System.Nullable< IfcActionSourceTypeEnum4 > ActionSource {
			get {
				return gbvc;
			}
			set {
				gbvc = value;
			}
		}
		/// <summary>
		/// The optional coefficient is used to ease the factoring of loads within a system of limit states.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcRatioMeasure4 Coefficient {
			get {
				return gbvd;
			}
			set {
				gbvd = value;
			}
		}
		/// <summary>
		/// The optional purpose is used to provide the known purpose (or description of the intent)
		///    of the structural load group.
		/// </summary>
		[EntityAttributeAttribute()]
		public IfcLabel4 Purpose {
			get {
				return gbve;
			}
			set {
				gbve = value;
			}
		}
		#endregion
		#region Inverse Attributes
		/// <summary>
		/// Checks whether the given result group results from this load group.
		/// </summary>
		private bool HasResults(IfcStructuralResultGroup4 hasResults) {
			IfcStructuralResultGroup4 att0 = hasResults;
			if((((object)att0.ResultForLoadGroup) != null)) {
				IfcStructuralResultGroup4 att = hasResults;
				return  att.ResultForLoadGroup.Equals((object)this);
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// Checks whether the given structural analysis model is loaded by this load group.
		/// </summary>
		private bool LoadGroupFor(IfcStructuralAnalysisModel4 loadGroupFor) {
			IfcStructuralAnalysisModel4 att0 = loadGroupFor;
			if((att0.LoadedBy) != null) {
				IfcStructuralAnalysisModel4 att = loadGroupFor;
				return  att.LoadedBy.Contains(this);
			}
			else {
				return false;
			}
		}
		#endregion
	}
}
