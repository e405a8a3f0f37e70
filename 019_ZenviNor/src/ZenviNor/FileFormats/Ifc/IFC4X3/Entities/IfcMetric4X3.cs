using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMetric4X3 : IfcConstraint4X3
    {
        private IfcBenchmarkEnum4X3? benchmark;
        private IfcLabel4X3 valueSource;
        private IfcMetricValueSelect4X3 dataValue;
        private IfcReference4X3 referencePath;

        [EntityAttribute]
        public IfcBenchmarkEnum4X3? Benchmark
        {
            get { return benchmark; }
            set { benchmark = value; }
        }

        [EntityAttribute]
        public IfcLabel4X3 ValueSource
        {
            get { return valueSource; }
            set { valueSource = value; }
        }

        [EntityAttribute]
        public IfcMetricValueSelect4X3 DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }

        [EntityAttribute]
        public IfcReference4X3 ReferencePath
        {
            get { return referencePath; }
            set { referencePath = value; }
        }
    }
}
