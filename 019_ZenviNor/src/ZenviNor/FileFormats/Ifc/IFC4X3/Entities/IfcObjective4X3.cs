using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An objective constraint with benchmark values, a logical aggregator and qualifiers.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcObjective4X3 : IfcConstraint4X3
    {
        private IfcCollection<IfcConstraint4X3> benchmarkValues;
        private IfcLogicalOperatorEnum4X3? logicalAggregator;
        private IfcObjectiveEnum4X3? objectiveQualifier;
        private IfcLabel4X3 userDefinedQualifier;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcConstraint4X3))]
        public IfcCollection<IfcConstraint4X3> BenchmarkValues
        {
            get { return benchmarkValues; }
            set { benchmarkValues = value; }
        }

        [EntityAttribute]
        public IfcLogicalOperatorEnum4X3? LogicalAggregator
        {
            get { return logicalAggregator; }
            set { logicalAggregator = value; }
        }

        [EntityAttribute]
        public IfcObjectiveEnum4X3? ObjectiveQualifier
        {
            get { return objectiveQualifier; }
            set { objectiveQualifier = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 UserDefinedQualifier
        {
            get { return userDefinedQualifier; }
            set { userDefinedQualifier = value; }
        }
    }
}
