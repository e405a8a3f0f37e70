using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <exclude />
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightDistributionData : IfcEntityBase
    {
        private IfcPlaneAngleMeasure mainPlaneAngle;
        private IfcCollection<IfcPlaneAngleMeasure> secondaryPlaneAngle;
        private IfcCollection<IfcLuminousIntensityDistributionMeasure> luminousIntensity;
        [EntityAttributeAttribute]
        public IfcPlaneAngleMeasure MainPlaneAngle
        {
            get
            {
                return this.mainPlaneAngle;
            }

            set
            {
                this.mainPlaneAngle = value;
            }
        }
        [EntityAttributeAttribute]
        [EntityAttributeType(ItemType = typeof(IfcPlaneAngleMeasure))]
        public IfcCollection<IfcPlaneAngleMeasure> SecondaryPlaneAngle
        {
            get
            {
                return this.secondaryPlaneAngle;
            }

            set
            {
                this.secondaryPlaneAngle = value;
            }
        }
        [EntityAttributeAttribute]
        [EntityAttributeType(ItemType = typeof(IfcLuminousIntensityDistributionMeasure))]
        public IfcCollection<IfcLuminousIntensityDistributionMeasure> LuminousIntensity
        {
            get
            {
                return this.luminousIntensity;
            }

            set
            {
                this.luminousIntensity = value;
            }
        }
    }
}
