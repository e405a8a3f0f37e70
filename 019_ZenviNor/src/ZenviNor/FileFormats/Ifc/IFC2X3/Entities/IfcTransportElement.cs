using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTransportElement : IfcElement
    {
        private IfcTransportElementTypeEnum? operationType;

        private IfcMassMeasure capacityByWeight;

        private IfcCountMeasure capacityByNumber;

        [MetadataTag]
        public IfcTransportElementTypeEnum? OperationType
        {
            get
            {
                return operationType;
            }
            set
            {
                operationType = value;
            }
        }

        [MetadataTag]
        public IfcMassMeasure CapacityByWeight
        {
            get
            {
                return capacityByWeight;
            }
            set
            {
                capacityByWeight = value;
            }
        }

        [MetadataTag]
        public IfcCountMeasure CapacityByNumber
        {
            get
            {
                return capacityByNumber;
            }
            set
            {
                capacityByNumber = value;
            }
        }
    }
}
