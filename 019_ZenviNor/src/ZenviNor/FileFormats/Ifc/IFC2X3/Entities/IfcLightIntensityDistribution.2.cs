using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightIntensityDistribution : IfcEntityBase
    {
        private IfcLightDistributionCurveEnum? lightDistributionCurve;
        private IfcCollection<IfcLightDistributionData> distributionData;

        [zkb]
        public IfcLightDistributionCurveEnum? LightDistributionCurve
        {
            get => this.lightDistributionCurve;
            set => this.lightDistributionCurve = value;
        }

        [zkb]
        [yzj(fsyq = typeof(IfcLightDistributionData))]
        public IfcCollection<IfcLightDistributionData> DistributionData
        {
            get => this.distributionData;
            set => this.distributionData = value;
        }
    }
}
