using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcLightSource : IfcGeometricRepresentationItem
    {
        private IfcLabel _name;
        private IfcColourRgb _lightColour;
        private IfcNormalisedRatioMeasure _ambientIntensity;
        private IfcNormalisedRatioMeasure _intensity;

        [IfcAttribute]
        public IfcLabel Name {
            get => _name;
            set => _name = value;
        }

        [IfcAttribute]
        public IfcColourRgb LightColour {
            get => _lightColour;
            set => _lightColour = value;
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure AmbientIntensity {
            get => _ambientIntensity;
            set => _ambientIntensity = value;
        }

        [IfcAttribute]
        public IfcNormalisedRatioMeasure Intensity {
            get => _intensity;
            set => _intensity = value;
        }
    }
}
