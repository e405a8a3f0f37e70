using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightDistributionData : IfcEntityBase
    {
        private IfcPlaneAngleMeasure _mainPlaneAngle;
        private IfcCollection<IfcPlaneAngleMeasure> _secondaryPlaneAngle;
        private IfcCollection<IfcLuminousIntensityDistributionMeasure> _luminousIntensity;

        [IfcAttribute]
        public IfcPlaneAngleMeasure MainPlaneAngle {
            get => _mainPlaneAngle;
            set => _mainPlaneAngle = value;
        }

        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcPlaneAngleMeasure))]
        public IfcCollection<IfcPlaneAngleMeasure> SecondaryPlaneAngle {
            get => _secondaryPlaneAngle;
            set => _secondaryPlaneAngle = value;
        }

        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcLuminousIntensityDistributionMeasure))]
        public IfcCollection<IfcLuminousIntensityDistributionMeasure> LuminousIntensity {
            get => _luminousIntensity;
            set => _luminousIntensity = value;
        }
    }
}
