namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>Specifies the type of a curve structural action, which is composed of one or more curve structural actions. A curve structural action may occur, for example, when a curve structural member is subjected to lateral loads.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralCurveAction : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralAction
	{
		/// <summary>
		/// This is nullable so that an attribute left out of the model stays null instead of
		/// becoming the enum's first member. Readers can then tell "not given" from an explicit
		/// choice.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProjectedOrTrueLengthEnum? projectedOrTrue;

		/// <summary>
		/// Null means no predefined type was given. Nothing here derives one from other members.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? predefinedType;

		/// <summary>
		/// <p>Specifies whether the action is measured as projected or true length. True length applies to a curve structural action that extends symmetrically over the entire length.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProjectedOrTrueLengthEnum? ProjectedOrTrue
		{
			get
			{
				// The stored value is returned unchanged. The getter has no side effects and
				// supplies no default.
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcProjectedOrTrueLengthEnum? value = this.projectedOrTrue;
				return value;
			}
			set
			{
				// Any value is accepted, including null, with no check against PredefinedType or
				// the inherited members.
				this.projectedOrTrue = value;
			}
		}

		/// <summary>
		/// <p>Predefined generic types for a CURVE action.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? PredefinedType
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? value = this.predefinedType;
				return value;
			}
			set
			{
				this.predefinedType = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural curve connection specifies the type of connection to a curve structural member.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralCurveConnection : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralConnection
	{
		/// <summary>
		/// The direction is stored as given. Nothing here normalises it or checks its length, and
		/// null leaves the orientation unset.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection axis;

		/// <summary>
		/// <p>Specifies the orientation of the structural connection with respect to the structural curve connection.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection Axis
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection value = this.axis;
				return value;
			}
			set
			{
				this.axis = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural curve member represents a structural member defined with a curve axis and a constant cross section.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralCurveMember : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralMember
	{
		/// <summary>
		/// Null means the member kind was not given, which differs from any explicit enum value.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveMemberTypeEnum? predefinedType;

		/// <summary>
		/// No check ties this axis to the member's curve or its cross section, and null is
		/// accepted.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection axis;

		/// <summary>
		/// <p>Identification of a curve structural member that corresponds to a most common usage definitions, or user defined.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveMemberTypeEnum? PredefinedType
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveMemberTypeEnum? value = this.predefinedType;
				return value;
			}
			set
			{
				this.predefinedType = value;
			}
		}

		/// <summary>
		/// <p>Specifies the orientation of the structural member.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection Axis
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDirection value = this.axis;
				return value;
			}
			set
			{
				this.axis = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>Specifies the type of reaction of a curve structural member. A curve structural reaction may occur, as an example, when a curve structural member is supported by supports or connections.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralCurveReaction : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralReaction
	{
		/// <summary>
		/// This uses the same activity enum as the curve action. Null means no predefined type was
		/// given.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? predefinedType;

		/// <summary>
		/// <p>Predefined generic types for a CURVE reaction.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? PredefinedType
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcStructuralCurveActivityTypeEnum? value = this.predefinedType;
				return value;
			}
			set
			{
				this.predefinedType = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural item is an idealisation of a product that brings in constructs that are used for the representation and analysis of the structural action of the product.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralItem : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProduct
	{
		/// <remarks>
		/// <p>Returns true if the relating element of the given structural activity relationship is this structural item.</p>
		/// </remarks>
		private bool IsRelatingElement(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelConnectsStructuralActivity activity)
		{
			// The activity itself must not be null, since only its RelatingElement is tested. An
			// unset relating element means the activity is tied to no item, so the result is false
			// instead of an exception.
			if (activity.RelatingElement != null)
			{
				// Equals runs on the relating element with this item as the argument, so any
				// Equals override on the relating element's type decides the result.
				return activity.RelatingElement.Equals(this);
			}
			else
			{
				return false;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>Specifies the loading of a structural analysis model. In contrast to an action, a load is non-directional, i.e. it may be applied to any structural activity types.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcStructuralLoad : IfcEntityBase
	{
		/// <summary>
		/// The name is optional here. Every load kind below inherits it, and no uniqueness or
		/// non-empty rule is enforced.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel name;

		/// <summary>
		/// <p>Name for the structural load.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel value = this.name;
				return value;
			}
			set
			{
				this.name = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load case is a specific load group used to bundle loads for usage within a single simulation and is to be used within the context of a structural analysis model or a structural design model. .</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadCase : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadGroup
	{
		/// <summary>
		/// The collection may be null or empty. Nothing here limits how many coefficients it holds
		/// or the range of each ratio.
		/// </summary>
		private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure> selfWeightCoefficients;

		/// <summary>
		/// <p>Coefficients for the consideration of the self weight of structural members.</p>
		/// </summary>
		[IfcSchemaMember]
		[IfcCollectionItemType(ItemType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure))]
		public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure> SelfWeightCoefficients
		{
			get
			{
				IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure> value = this.selfWeightCoefficients;
				return value;
			}
			set
			{
				this.selfWeightCoefficients = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load configuration is used to describe the variation of loads (or structural results) along a linear structural member. The variation may be described by a set of loads or results at locations, or by a functional relationship.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadConfiguration : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoad
	{
		/// <summary>
		/// Values and Locations are separate collections, and nothing here keeps their lengths
		/// equal. Any pairing of a value with a location by position is left to the code that fills
		/// both.
		/// </summary>
		private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadOrResult> values;

		/// <summary>
		/// The lengths are held in a two-dimensional collection rather than a flat list, so one
		/// location entry can carry more than one length.
		/// </summary>
		private IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure> locations;

		/// <summary>
		/// <p>Loads or results of structural load configuration.</p>
		/// </summary>
		[IfcSchemaMember]
		[IfcCollectionItemType(ItemType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadOrResult))]
		public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadOrResult> Values
		{
			get
			{
				IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadOrResult> value = this.values;
				return value;
			}
			set
			{
				this.values = value;
			}
		}

		/// <remarks>
		/// <p>Locations in which loads or results are described.</p>
		/// </remarks>
		[IfcSchemaMember]
		[IfcCollectionItemType(ItemType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure))]
		public IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure> Locations
		{
			get
			{
				IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure> value = this.locations;
				return value;
			}
			set
			{
				this.locations = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load group collects structural loads or structural results in a group to be used either within a load combination, or to indicate the same type of structural action.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadGroup : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGroup
	{
		/// <summary>
		/// Null leaves the load group kind unspecified. The load case subclass inherits this field
		/// and does not set it.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLoadGroupTypeEnum? predefinedType;

		/// <summary>
		/// Per the summary above, an action's own type overrides this one. Nothing in this class
		/// applies that rule or checks the actions it groups.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionTypeEnum? actionType;

		/// <summary>
		/// Null means no source was recorded. Nothing here checks it against ActionType.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionSourceTypeEnum? actionSource;

		/// <summary>
		/// The factor is stored as given. Nothing here limits its range or multiplies any load by
		/// it.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure coefficient;

		/// <summary>
		/// The label is free text with no meaning enforced here. Null means no purpose was given.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel purpose;

		/// <summary>
		/// <p>Load group type to which this load group corresponds.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLoadGroupTypeEnum? PredefinedType
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLoadGroupTypeEnum? value = this.predefinedType;
				return value;
			}
			set
			{
				this.predefinedType = value;
			}
		}

		/// <summary>
		/// <p>Genuine generalised action type to which an action group of structural actions corresponds. It is the characteristic describing the action effects with respect to time. The actions in the load group may also have a different actiontype than the one stipulated for the load group. If defined, the action type of a structural action overrides that of its action group.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionTypeEnum? ActionType
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionTypeEnum? value = this.actionType;
				return value;
			}
			set
			{
				this.actionType = value;
			}
		}

		/// <summary>
		/// <p>Source type to which an action group of structural actions corresponds. It is used to relate the action type to the activities, actions or circumstances causing the action.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionSourceTypeEnum? ActionSource
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActionSourceTypeEnum? value = this.actionSource;
				return value;
			}
			set
			{
				this.actionSource = value;
			}
		}

		/// <summary>
		/// <p>Factor used in the combination of actions / load cases to yield the design value of the combined action.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure Coefficient
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRatioMeasure value = this.coefficient;
				return value;
			}
			set
			{
				this.coefficient = value;
			}
		}

		/// <summary>
		/// <p>Free-format entry to further specify the purpose.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Purpose
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel value = this.purpose;
				return value;
			}
			set
			{
				this.purpose = value;
			}
		}

		/// <remarks>
		/// <p>Returns true if the given result group holds the results for this load group; false otherwise.</p>
		/// </remarks>
		private bool IsResultForThisGroup(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralResultGroup resultGroup)
		{
			// The cast to object makes this a plain reference test for null, so no == operator
			// defined on the load group type takes part. The result group itself must not be null.
			if ((object)resultGroup.ResultForLoadGroup != null)
			{
				// Equals runs on the referenced load group with this group as the argument. A
				// result group that names no load group never counts as a result for this one.
				return resultGroup.ResultForLoadGroup.Equals(this);
			}
			else
			{
				return false;
			}
		}

		/// <remarks>
		/// <p>Returns true if this load group is among the load groups that load the given analysis model.</p>
		/// </remarks>
		private bool LoadsModel(global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralAnalysisModel model)
		{
			// The model must not be null. A model whose LoadedBy is unset is treated as loaded by
			// no group instead of throwing.
			if (model.LoadedBy != null)
			{
				// Membership follows the Contains of the LoadedBy collection, so that collection's
				// equality rule decides whether this group is found.
				return model.LoadedBy.Contains(this);
			}
			else
			{
				return false;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load for linear forces describes a state of linear forces and moments distributed on a line such as the curve axis of a structural curve member. Forces and moments shall be specified in Cartesian coordinate systems.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadLinearForce : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadStatic
	{
		/// <summary>
		/// Forces use IfcLinearForceMeasure and moments use IfcLinearMomentMeasure. Keep each value
		/// in its own slot, since a force and a moment about the same axis are different
		/// quantities.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure linearForceX;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure linearForceY;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure linearForceZ;

		/// <summary>
		/// The moment components are independent of the forces, so any subset of the six may be set
		/// and the others left at their default.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure linearMomentX;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure linearMomentY;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure linearMomentZ;

		/// <remarks>
		/// <p>Loading along the structural member&#39;s local x-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure LinearForceX
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure value = this.linearForceX;
				return value;
			}
			set
			{
				this.linearForceX = value;
			}
		}

		/// <remarks>
		/// <p>Loading along the structural memeber&#39;s local y-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure LinearForceY
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure value = this.linearForceY;
				return value;
			}
			set
			{
				this.linearForceY = value;
			}
		}

		/// <remarks>
		/// <p>Loading along the structural memeber&#39;s local z-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure LinearForceZ
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearForceMeasure value = this.linearForceZ;
				return value;
			}
			set
			{
				this.linearForceZ = value;
			}
		}

		/// <remarks>
		/// <p>Moment loading around the local x-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure LinearMomentX
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure value = this.linearMomentX;
				return value;
			}
			set
			{
				this.linearMomentX = value;
			}
		}

		/// <remarks>
		/// <p>Moment loading around the local y-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure LinearMomentY
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure value = this.linearMomentY;
				return value;
			}
			set
			{
				this.linearMomentY = value;
			}
		}

		/// <remarks>
		/// <p>Moment loading around the local z-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure LinearMomentZ
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLinearMomentMeasure value = this.linearMomentZ;
				return value;
			}
			set
			{
				this.linearMomentZ = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load for planar forces describes a state of forces distributed on a surface such as the surface of a structural surface member. Forces shall be specified in Cartesian coordinate systems.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadPlanarForce : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadStatic
	{
		/// <summary>
		/// A planar load has only three force components and no moments, unlike the linear load, so
		/// there is no moment slot to fill.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure planarForceX;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure planarForceY;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure planarForceZ;

		/// <remarks>
		/// <p>Loading along the structural memeber&#39;s local x-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure PlanarForceX
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure value = this.planarForceX;
				return value;
			}
			set
			{
				this.planarForceX = value;
			}
		}

		/// <remarks>
		/// <p>Loading along the structural memeber&#39;s local y-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure PlanarForceY
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure value = this.planarForceY;
				return value;
			}
			set
			{
				this.planarForceY = value;
			}
		}

		/// <remarks>
		/// <p>Loading along the structural memeber&#39;s local z-axis.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure PlanarForceZ
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlanarForceMeasure value = this.planarForceZ;
				return value;
			}
			set
			{
				this.planarForceZ = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load for single displacements describes the state of support settlements. Support settlements shall be specified in a Cartesian coordinate system.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleDisplacement : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadStatic
	{
		/// <summary>
		/// Translations are stored as lengths and rotations as plane angles. All six components are
		/// independent, and none is required here.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure displacementX;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure displacementY;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure displacementZ;

		/// <summary>
		/// The rotation about an axis is held apart from the translation along that same axis.
		/// Setting one never changes the other.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure rotationalDisplacementRX;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure rotationalDisplacementRY;

		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure rotationalDisplacementRZ;

		/// <remarks>
		/// <p>Displacement along the local x-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure DisplacementX
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure value = this.displacementX;
				return value;
			}
			set
			{
				this.displacementX = value;
			}
		}

		/// <remarks>
		/// <p>Displacement along the local y-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure DisplacementY
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure value = this.displacementY;
				return value;
			}
			set
			{
				this.displacementY = value;
			}
		}

		/// <remarks>
		/// <p>Displacement along the local z-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure DisplacementZ
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure value = this.displacementZ;
				return value;
			}
			set
			{
				this.displacementZ = value;
			}
		}

		/// <remarks>
		/// <p>Rotational displacement around the local x-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure RotationalDisplacementRX
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure value = this.rotationalDisplacementRX;
				return value;
			}
			set
			{
				this.rotationalDisplacementRX = value;
			}
		}

		/// <remarks>
		/// <p>Rotational displacement around the local y-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure RotationalDisplacementRY
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure value = this.rotationalDisplacementRY;
				return value;
			}
			set
			{
				this.rotationalDisplacementRY = value;
			}
		}

		/// <remarks>
		/// <p>Rotational displacement around the local z-axis of the structural member.</p>
		/// </remarks>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure RotationalDisplacementRZ
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure value = this.rotationalDisplacementRZ;
				return value;
			}
			set
			{
				this.rotationalDisplacementRZ = value;
			}
		}

	}
}
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// <p>A structural load for single displacements describes the state of support settlements, extended with support distortions. Support settlements shall be specified in a Cartesian coordinate system.</p>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleDisplacementDistortion : global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralLoadSingleDisplacement
	{
		/// <summary>
		/// This adds a curvature value on top of the six inherited displacement components. Those
		/// are reused unchanged from the base class, so code that reads a single displacement also
		/// reads this type.
		/// </summary>
		private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurvatureMeasure distortion;

		/// <summary>
		/// <p>Distortion describing support settlements.</p>
		/// </summary>
		[IfcSchemaMember]
		public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurvatureMeasure Distortion
		{
			get
			{
				global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurvatureMeasure value = this.distortion;
				return value;
			}
			set
			{
				this.distortion = value;
			}
		}

	}
}
