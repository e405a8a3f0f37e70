using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightIntensityDistribution : IfcEntityBase
    {
        private IfcLightDistributionCurveEnum? _lightDistributionCurve;
        private IfcCollection<IfcLightDistributionData> _distributionData;

        [IfcAttribute]
        public IfcLightDistributionCurveEnum? LightDistributionCurve {
            get => _lightDistributionCurve;
            set => _lightDistributionCurve = value;
        }

        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcLightDistributionData))]
        public IfcCollection<IfcLightDistributionData> DistributionData {
            get => _distributionData;
            set => _distributionData = value;
        }
    }
}
