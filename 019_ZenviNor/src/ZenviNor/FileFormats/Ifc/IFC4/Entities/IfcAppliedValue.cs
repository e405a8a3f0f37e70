using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAppliedValue</strong><para>
	/// This construct provides utilization of an applied value that may be used in order to record information on historical or current costing information.
	/// <para>An Applied Value Relationship is defined that may be used as a foundation for historical and forecast cost values. </para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcAppliedValue4 : IfcEntityBase
	{
		private IfcLabel4 name;
		private IfcText4 description;
		private IfcAppliedValueSelect4 appliedValue;
		private IfcMeasureWithUnit4 unitBasis;
		private IfcDate4 applicableDate;
		private IfcDate4 fixedUntilDate;
		private IfcLabel4 category;
		private IfcLabel4 condition;
		private Nullable<IfcArithmeticOperatorEnum4> arithmeticOperator;
		private IfcCollection<IfcAppliedValue4> components;
		/// <summary>Interface description: <strong>Name</strong><para>
		/// The name of the entity.
		/// </para></summary>
		/// <remarks>
		/// <para>Name used to identify the instance.</para></remarks>
		[EntityAttribute]
		public IfcLabel4 Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>Interface description: <strong>Description</strong><para>
		/// The description of the entity.
		/// </para></summary>
		/// <remarks>
		/// <para>Description to further describe the instance.</para></remarks>
		[EntityAttribute]
		public IfcText4 Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		/// <summary>Interface description: <strong>AppliedValue</strong><para>
		/// A value of a select type, which fits with the given context of the value element.
		/// </para></summary>
		/// <remarks>
		/// <para>One of the defined values for an applied value.</para></remarks>
		[EntityAttribute]
		public IfcAppliedValueSelect4 AppliedValue
		{
			get
			{
				return appliedValue;
			}
			set
			{
				appliedValue = value;
			}
		}
		/// <summary>Interface description: <strong>UnitBasis</strong><para>
		/// Possible basis of the applied value element.
		/// </para></summary>
		/// <remarks>
		/// <para>If not expressible by a label value for the context of the applied value, a reference to a unit basis element may be set.</para></remarks>
		[EntityAttribute]
		public IfcMeasureWithUnit4 UnitBasis
		{
			get
			{
				return unitBasis;
			}
			set
			{
				unitBasis = value;
			}
		}
		/// <summary>Interface description: <strong>ApplicableDate</strong><para>
		/// Possible applicable date of the applied value.
		/// </para></summary>
		/// <remarks>
		/// <para>The possible applicable date of the applied value.</para></remarks>
		[EntityAttribute]
		public IfcDate4 ApplicableDate
		{
			get
			{
				return applicableDate;
			}
			set
			{
				applicableDate = value;
			}
		}
		/// <summary>Interface description: <strong>FixedUntilDate</strong><para>
		/// The date until the applied value is fixed, does not change.
		/// </para></summary>
		/// <remarks>
		/// <para>The date until the applied value is fixed, does not change.</para></remarks>
		[EntityAttribute]
		public IfcDate4 FixedUntilDate
		{
			get
			{
				return fixedUntilDate;
			}
			set
			{
				fixedUntilDate = value;
			}
		}
		/// <summary>Interface description: <strong>Category</strong><para>
		/// The category information of the applied value (e.g. type of cost).
		/// </para></summary>
		/// <remarks>
		/// <para>The applied value may hold a further categorization.</para></remarks>
		[EntityAttribute]
		public IfcLabel4 Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}
		/// <summary>Interface description: <strong>Condition</strong><para>
		/// The condition information under which the applied value is valid.
		/// </para></summary>
		/// <remarks>
		/// <para>Additional condition information of the applied value.</para></remarks>
		[EntityAttribute]
		public IfcLabel4 Condition
		{
			get
			{
				return condition;
			}
			set
			{
				condition = value;
			}
		}
		/// <summary>Interface description: <strong>ArithmeticOperator</strong><para>
		/// An arithmetic operator that shall be used to combine the components into a single value.
		/// </para></summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>The AppliedValue and its components are combined to a total value by using the ArithmeticOperator; supported defined arithmetic functions are SUM, AVARAGE (sum divided by count), PRODUCT, MINIMUM, and MAXIMUM. If expression is used Components is set to NIL and no SUM or other functions apply. </para></para></remarks>
		[EntityAttribute]
		public Nullable<IfcArithmeticOperatorEnum4> ArithmeticOperator
		{
			get
			{
				return arithmeticOperator;
			}
			set
			{
				arithmeticOperator = value;
			}
		}
		/// <summary>Interface description: <strong>Components</strong><para>
		/// List of components on which the value relies.
		/// </para>
		/// </summary>
		/// <remarks><para><strong>Definition from IAI documentation</strong>:<para>Components of a complex value. </para></para></remarks>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcAppliedValue4))]
		public IfcCollection<IfcAppliedValue4> Components
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}
		private bool IsReferencedBy(IfcExternalReferenceRelationship4 relationship)
		{
			if (relationship.RelatedResourceObjects != null)
			{
				IfcCollection<IfcResourceObjectSelect4> relatedObjects = relationship.RelatedResourceObjects;
				return relatedObjects.Select<object>(item => item.Value).Contains(this);
			}
			return false;
		}
	}
}
