using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightDistributionData : IfcEntityBase
    {
        private IfcPlaneAngleMeasure mainPlaneAngle;
        private IfcCollection<IfcPlaneAngleMeasure> secondaryPlaneAngle;
        private IfcCollection<IfcLuminousIntensityDistributionMeasure> luminousIntensity;

        [zkb]
        public IfcPlaneAngleMeasure MainPlaneAngle
        {
            get => this.mainPlaneAngle;
            set => this.mainPlaneAngle = value;
        }

        [zkb]
        [yzj(fsyq = typeof(IfcPlaneAngleMeasure))]
        public IfcCollection<IfcPlaneAngleMeasure> SecondaryPlaneAngle
        {
            get => this.secondaryPlaneAngle;
            set => this.secondaryPlaneAngle = value;
        }

        [zkb]
        [yzj(fsyq = typeof(IfcLuminousIntensityDistributionMeasure))]
        public IfcCollection<IfcLuminousIntensityDistributionMeasure> LuminousIntensity
        {
            get => this.luminousIntensity;
            set => this.luminousIntensity = value;
        }
    }
}
