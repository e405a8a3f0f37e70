using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A structural load group is a generalization of structural load case. It comprises or categorizes a 
    ///group or combination of <see cref="IfcStructuralLoad"/>s.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadGroup : IfcGroup
    {
        private Nullable<IfcLoadGroupTypeEnum> predefinedType;

		/// <summary>
		/// The type of the structural load group.
		///</summary>
        [zkb]
        public Nullable<IfcLoadGroupTypeEnum> PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
        private Nullable<IfcActionTypeEnum> actionType;

		/// <summary>
		/// Type of action (permanent, variable) to be associated with the applied load to which the load group applies.
		///</summary>
        [zkb]
        public Nullable<IfcActionTypeEnum> ActionType
        {
            get
            {
                return actionType;
            }
            set
            {
                actionType = value;
            }
        }
        private Nullable<IfcActionSourceTypeEnum> actionSource;

		/// <summary>
		/// Source of action (wind, live load) within the load group.
		///</summary>
        [zkb]
        public Nullable<IfcActionSourceTypeEnum> ActionSource
        {
            get
            {
                return actionSource;
            }
            set
            {
                actionSource = value;
            }
        }
        private IfcRatioMeasure coefficient;

		/// <summary>
		/// Factor by which each load in the load group shall be multiplied to give its contribution to the load
        ///group.
		///</summary>
        [zkb]
        public IfcRatioMeasure Coefficient
        {
            get
            {
                return coefficient;
            }
            set
            {
                coefficient = value;
            }
        }
        private IfcLabel purpose;

		/// <summary>
		/// Purpose of the structural load group, for use when PredefinedType is not sufficient.
		///</summary>
        [zkb]
        public IfcLabel Purpose
        {
            get
            {
                return purpose;
            }
            set
            {
                purpose = value;
            }
        }
		/// <summary>
		/// Inverse reference. Tells whether the given result group was computed for this load group.
		///</summary>
        private bool IsResultGroupForThis(IfcStructuralResultGroup a)
        {
            if (a.ResultForLoadGroup != null && a.ResultForLoadGroup.Equals(this))
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Inverse reference. Tells whether the given analysis model employs this load group.
		///</summary>
        private bool IsLoadedByModel(IfcStructuralAnalysisModel a)
        {
            if (a.LoadedBy != null && a.LoadedBy.Contains(this))
            {
                return true;
            }
            return false;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
