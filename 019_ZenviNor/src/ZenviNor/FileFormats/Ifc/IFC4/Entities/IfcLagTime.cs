using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLagTime : IfcSchedulingTime
    {
        private IfcTimeOrRatioSelect _lagValue;
        private IfcTaskDurationEnum? _durationType;

        [IfcAttribute]
        public IfcTimeOrRatioSelect LagValue {
            get => _lagValue;
            set => _lagValue = value;
        }

        [IfcAttribute]
        public IfcTaskDurationEnum? DurationType {
            get => _durationType;
            set => _durationType = value;
        }
    }
}
