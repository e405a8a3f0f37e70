using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourcePositional : IfcLightSource
    {
        private IfcCartesianPoint position;
        private IfcPositiveLengthMeasure radius;
        private IfcReal constantAttenuation;
        private IfcReal distanceAttenuation;
        private IfcReal quadricAttenuation;

        [zkb]
        public IfcCartesianPoint Position
        {
            get => this.position;
            set => this.position = value;
        }

        [zkb]
        public IfcPositiveLengthMeasure Radius
        {
            get => this.radius;
            set => this.radius = value;
        }

        [zkb]
        public IfcReal ConstantAttenuation
        {
            get => this.constantAttenuation;
            set => this.constantAttenuation = value;
        }

        [zkb]
        public IfcReal DistanceAttenuation
        {
            get => this.distanceAttenuation;
            set => this.distanceAttenuation = value;
        }

        [zkb]
        public IfcReal QuadricAttenuation
        {
            get => this.quadricAttenuation;
            set => this.quadricAttenuation = value;
        }
    }
}
