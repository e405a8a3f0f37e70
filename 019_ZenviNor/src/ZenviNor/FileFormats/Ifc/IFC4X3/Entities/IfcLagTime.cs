using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLagTime : IfcSchedulingTime
    {
        private IfcTimeOrRatioSelect lagValue;
        private IfcTaskDurationEnum? durationType;
        [EntityAttributeAttribute]
        public IfcTimeOrRatioSelect LagValue
        {
            get
            {
                return this.lagValue;
            }

            set
            {
                this.lagValue = value;
            }
        }
        [EntityAttributeAttribute]
        public IfcTaskDurationEnum? DurationType
        {
            get
            {
                return this.durationType;
            }

            set
            {
                this.durationType = value;
            }
        }
    }
}
