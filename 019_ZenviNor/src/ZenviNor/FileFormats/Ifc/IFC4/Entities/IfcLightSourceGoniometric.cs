using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Model;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceGoniometric : IfcLightSource
    {
        private IfcAxis2Placement3D _position;
        private IfcColourRgb _colourAppearance;
        private IfcThermodynamicTemperatureMeasure _colourTemperature;
        private IfcLuminousFluxMeasure _luminousFlux;
        private IfcLightEmissionSourceEnum? _lightEmissionSource;
        private IfcLightDistributionDataSourceSelect _lightDistributionDataSource;

        [IfcAttribute]
        public IfcAxis2Placement3D Position {
            get => _position;
            set => _position = value;
        }

        [IfcAttribute]
        public IfcColourRgb ColourAppearance {
            get => _colourAppearance;
            set => _colourAppearance = value;
        }

        [IfcAttribute]
        public IfcThermodynamicTemperatureMeasure ColourTemperature {
            get => _colourTemperature;
            set => _colourTemperature = value;
        }

        [IfcAttribute]
        public IfcLuminousFluxMeasure LuminousFlux {
            get => _luminousFlux;
            set => _luminousFlux = value;
        }

        [IfcAttribute]
        public IfcLightEmissionSourceEnum? LightEmissionSource {
            get => _lightEmissionSource;
            set => _lightEmissionSource = value;
        }

        [IfcAttribute]
        public IfcLightDistributionDataSourceSelect LightDistributionDataSource {
            get => _lightDistributionDataSource;
            set => _lightDistributionDataSource = value;
        }
    }
}
