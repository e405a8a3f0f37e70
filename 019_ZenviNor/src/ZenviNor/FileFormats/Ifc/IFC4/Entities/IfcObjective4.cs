using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///<para>
	///<b> IFC4 Entity Type Description: </b> Definition of an objective or a goal in product models.  Objectives may also be combinations of other objectives or constraints, related by defined logical operators.
	///</para>
	/// <para> Constituting Properties: </para>
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// <b> BenchmarkValues: </b> Benchmark values that are combined by a logical operator into this objective.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> LogicalAggregator: </b> Logical operator to combine the benchmarks into the objective.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> ObjectiveQualifier: </b> Qualifier of the objective, e.g. hard constraint, design goal.
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// <b> UserDefinedQualifier:</b> Design objective if the objective qualifier is specified with "USERDEFINED".
	/// </description>
	/// </item>
	/// </list>
	///</summary>
	///
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcObjective4 : IfcConstraint4
	{
		private IfcCollection<IfcConstraint4> gaxx;
		private IfcLogicalOperatorEnum4? gaxy;
		private IfcObjectiveEnum4? gaxz;
		private IfcLabel4 gaya;

		///<summary>
		///Benchmark values that are combined by a logical operator into this objective.
		///</summary>
		///
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcConstraint4))]
		public IfcCollection<IfcConstraint4> BenchmarkValues
		{
			get
			{
				
				return gaxx;
			}
			set
			{
				gaxx = value; 
			}
		}

		///<summary>
		///Logical operator to combine the benchmarks into the objective.
		///</summary>
		///
		[EntityAttribute]
		public IfcLogicalOperatorEnum4? LogicalAggregator
		{
			get
			{
				
				return gaxy;
			}
			set
			{
				gaxy = value; 
			}
		}

		///<summary>
		///Qualifier of the objective, e.g. hard constraint, design goal.
		///</summary>
		///
		[EntityAttribute]
		public IfcObjectiveEnum4? ObjectiveQualifier
		{
			get
			{
				
				return gaxz;
			}
			set
			{
				gaxz = value; 
			}
		}

		///<summary>
		///Design objective if the objective qualifier is specified with "USERDEFINED".
		///</summary>
		///
		[EntityAttribute]
		public IfcLabel4 UserDefinedQualifier
		{
			get
			{
				
				return gaya;
			}
			set
			{
				gaya = value; 
			}
		}
	}
}
