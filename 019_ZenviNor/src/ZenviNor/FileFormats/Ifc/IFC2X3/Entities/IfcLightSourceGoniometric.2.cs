using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceGoniometric : IfcLightSource
    {
        private IfcAxis2Placement3D position;
        private IfcColourRgb colourAppearance;
        private IfcThermodynamicTemperatureMeasure colourTemperature;
        private IfcLuminousFluxMeasure luminousFlux;
        private IfcLightEmissionSourceEnum? lightEmissionSource;
        private IfcLightDistributionDataSourceSelect lightDistributionDataSource;

        [zkb]
        public IfcAxis2Placement3D Position
        {
            get => this.position;
            set => this.position = value;
        }

        [zkb]
        public IfcColourRgb ColourAppearance
        {
            get => this.colourAppearance;
            set => this.colourAppearance = value;
        }

        [zkb]
        public IfcThermodynamicTemperatureMeasure ColourTemperature
        {
            get => this.colourTemperature;
            set => this.colourTemperature = value;
        }

        [zkb]
        public IfcLuminousFluxMeasure LuminousFlux
        {
            get => this.luminousFlux;
            set => this.luminousFlux = value;
        }

        [zkb]
        public IfcLightEmissionSourceEnum? LightEmissionSource
        {
            get => this.lightEmissionSource;
            set => this.lightEmissionSource = value;
        }

        [zkb]
        public IfcLightDistributionDataSourceSelect LightDistributionDataSource
        {
            get => this.lightDistributionDataSource;
            set => this.lightDistributionDataSource = value;
        }
    }
}
