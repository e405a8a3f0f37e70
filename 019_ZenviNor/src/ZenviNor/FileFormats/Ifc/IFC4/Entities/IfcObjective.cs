using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcObjective : IfcConstraint
	{
		private IfcCollection<IfcConstraint> benchmarkValues = default(IfcCollection<IfcConstraint>);
		private IfcLogicalOperatorEnum? logicalAggregator = default(IfcLogicalOperatorEnum?);
		private IfcObjectiveEnum? objectiveQualifier = default(IfcObjectiveEnum?);
		private IfcLabel userDefinedQualifier = default(IfcLabel);
		[zkb]
		[yzj(fsyq = typeof(IfcConstraint))]
		public IfcCollection<IfcConstraint> BenchmarkValues
		{
			get { return this.benchmarkValues; }
			set { this.benchmarkValues = value; }
		}

		[zkb]
		public IfcLogicalOperatorEnum? LogicalAggregator
		{
			get { return this.logicalAggregator; }
			set { this.logicalAggregator = value; }
		}

		[zkb]
		public IfcObjectiveEnum? ObjectiveQualifier
		{
			get { return this.objectiveQualifier; }
			set { this.objectiveQualifier = value; }
		}

		[zkb]
		public IfcLabel UserDefinedQualifier
		{
			get { return this.userDefinedQualifier; }
			set { this.userDefinedQualifier = value; }
		}
	}
}
