using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: The structural load group defines a group of loads that are applied together for a given purpose and with a definite load factor. The load factor - in the form a coefficient - is the factor that the loads shall be multiplied with or load factor is another synonym term. The load group name is a unique identification of the load group in relation to the particular building that the load group is applied to. The load group may not be empty, i.e. it must always comprise one or several loads. The same loads might be included in several load groups. The predefined type could be used to state whether the load group describe permanent, variable or extraordinary loading. The action type states whether the load group describes self weight, dead load, live load, live load roof, wind, snow, thermal, seismic or user defined. The action source provides further explanation to the nature of the loading, like wind load due to gust, vortex shedding or friction at a detailed sub division level.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadGroup : IfcGroup
	{
		private System.Nullable<IfcLoadGroupTypeEnum> predefinedType;
		private System.Nullable<IfcActionTypeEnum> actionType;
		private System.Nullable<IfcActionSourceTypeEnum> actionSource;
		private IfcPositiveRatioMeasure coefficient;
		private IfcLabel purpose;
		
		///<summary>
		/// Describes the group by its predefined types PERMANENT_G, VARIABLE_Q, EXTRAORDINARY_A or USERDEFINED.
		///</summary>
		[zkb]
		public System.Nullable<IfcLoadGroupTypeEnum> PredefinedType
		{
			get
			{
				System.Nullable<IfcLoadGroupTypeEnum> result = this.predefinedType;
				return result;
			}
			set
			{
				predefinedType = value;
			}
		}
		
		///<summary>
		/// Describes by its predefined types the nature of the loads; DEAD_LOAD_G, COMPLETION_G, LIVE_LOAD_Q, SNOW_S, WIND_W, PRESTRESSING_P, SETTLEMENT_U, TEMPERATURE_T, EARTHQUAKE_E, FIRE_F. The types ERECTION and USERDEFINED are also available. load group may not be empty, i.e. it must always comprise one or several loads; the same loads might be included in several load groups.
		///EXAMPLE the load group might only comprise horizontal distributed line loads to be used for wind load analysis.
		///</summary>
		[zkb]
		public System.Nullable<IfcActionTypeEnum> ActionType
		{
			get
			{
				System.Nullable<IfcActionTypeEnum> result = this.actionType;
				return result;
			}
			set
			{
				actionType = value;
			}
		}
		
		///<summary>
		/// Provides mean to subdivide the actions by their nature, causing favorable or unfavorable load effects. This subdivision may differ for limit state verification for extreme loading, for ultimate limit state verification and for construction work.
		///</summary>
		[zkb]
		public System.Nullable<IfcActionSourceTypeEnum> ActionSource
		{
			get
			{
				System.Nullable<IfcActionSourceTypeEnum> result = this.actionSource;
				return result;
			}
			set
			{
				actionSource = value;
			}
		}
		
		///<summary>
		/// The coefficient is a rational number b1, b2, ... to distinguish one category of variable load from another in the same direction.  For strength design a load group may not be empty; it must always comprise one or several loads and the same loads might be included in several load groups. The load group coefficients are applied to the partial and extreme coefficients.
		///</summary>
		[zkb]
		public IfcPositiveRatioMeasure Coefficient
		{
			get
			{
				IfcPositiveRatioMeasure result = this.coefficient;
				return result;
			}
			set
			{
				coefficient = value;
			}
		}
		
		///<summary>
		/// Purpose of describing the loading, e.g. collateral, friction, earth, hydraulic, transport, WIND by gust, VIVRATION by vortex shedding, SIDE_FRICTION etc. The purpose provides information for manual load combinations, but also an aid to the load switching facilities in the later, more automated design.
		///</summary>
		[zkb]
		public IfcLabel Purpose
		{
			get
			{
				IfcLabel result = this.purpose;
				return result;
			}
			set
			{
				purpose = value;
			}
		}
		
		///<summary>
		/// Checks whether the given result group holds results for this load group.
		///</summary>
		private bool IsResultForThisLoadGroup(IfcStructuralResultGroup resultGroup)
		{
			if (resultGroup.ResultForLoadGroup is null)
			{
				return false;
			}
			return resultGroup.ResultForLoadGroup.Equals(this);
		}
		
		///<summary>
		/// Checks whether the given analysis model is loaded by this load group.
		///</summary>
		private bool IsLoadedByThisGroup(IfcStructuralAnalysisModel model)
		{
			if (model.LoadedBy == null)
			{
				return false;
			}
			return model.LoadedBy.Contains(this);
		}

	}
}
