using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcLightSource : IfcGeometricRepresentationItem
    {
        private IfcLabel name;
        private IfcColourRgb lightColour;
        private IfcNormalisedRatioMeasure ambientIntensity;
        private IfcNormalisedRatioMeasure intensity;

        [zkb]
        public IfcLabel Name
        {
            get => this.name;
            set => this.name = value;
        }

        [zkb]
        public IfcColourRgb LightColour
        {
            get => this.lightColour;
            set => this.lightColour = value;
        }

        [zkb]
        public IfcNormalisedRatioMeasure AmbientIntensity
        {
            get => this.ambientIntensity;
            set => this.ambientIntensity = value;
        }

        [zkb]
        public IfcNormalisedRatioMeasure Intensity
        {
            get => this.intensity;
            set => this.intensity = value;
        }
    }
}
