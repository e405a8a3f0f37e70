using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceSpot : IfcLightSourcePositional
    {
        private IfcDirection orientation;
        private IfcReal concentrationExponent;
        private IfcPositivePlaneAngleMeasure spreadAngle;
        private IfcPositivePlaneAngleMeasure beamWidthAngle;

        [zkb]
        public IfcDirection Orientation
        {
            get => this.orientation;
            set => this.orientation = value;
        }

        [zkb]
        public IfcReal ConcentrationExponent
        {
            get => this.concentrationExponent;
            set => this.concentrationExponent = value;
        }

        [zkb]
        public IfcPositivePlaneAngleMeasure SpreadAngle
        {
            get => this.spreadAngle;
            set => this.spreadAngle = value;
        }

        [zkb]
        public IfcPositivePlaneAngleMeasure BeamWidthAngle
        {
            get => this.beamWidthAngle;
            set => this.beamWidthAngle = value;
        }
    }
}
