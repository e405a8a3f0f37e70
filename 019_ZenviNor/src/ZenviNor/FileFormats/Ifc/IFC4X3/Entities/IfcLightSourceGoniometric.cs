using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>A light source that is defined by a measured 2-dimensional luminous intensity distribution.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceGoniometric : IfcLightSource
    {
        #region Fields
        private IfcAxis2Placement3D position;
        private IfcColourRgb colourAppearance;
        private Types.IfcThermodynamicTemperatureMeasure colourTemperature;
        private Types.IfcLuminousFluxMeasure luminousFlux;
        private Types.IfcLightEmissionSourceEnum? lightEmissionSource;
        private Types.IfcLightDistributionDataSourceSelect lightDistributionDataSource;
        #endregion
        #region Properties
        /// <summary>The position of the light source, used to orientate the light distribution.</summary>
        [EntityAttribute]
        public IfcAxis2Placement3D Position 
        { 
            get 
            {
                return position; 
            } 
            set
            {
                position = value; 
            } 
        }
        /// <summary>Approximate resulting light color as perceived, defined in RGB color space.</summary>
        [EntityAttribute]
        public IfcColourRgb ColourAppearance 
        { 
            get 
            {
                return colourAppearance; 
            } 
            set
            {
                colourAppearance = value; 
            } 
        }
        /// <summary>The colour temperature of the light source.</summary>
        [EntityAttribute]
        public Types.IfcThermodynamicTemperatureMeasure ColourTemperature 
        { 
            get 
            {
                return colourTemperature; 
            } 
            set
            {
                colourTemperature = value; 
            } 
        }
        /// <summary>Total light emitted, measured in lm.</summary>
        [EntityAttribute]
        public Types.IfcLuminousFluxMeasure LuminousFlux 
        { 
            get 
            {
                return luminousFlux; 
            } 
            set
            {
                luminousFlux = value; 
            } 
        }
        /// <summary>The type of the light emitter.</summary>
        [EntityAttribute]
        public Types.IfcLightEmissionSourceEnum? LightEmissionSource 
        { 
            get 
            {
                return lightEmissionSource; 
            } 
            set
            {
                lightEmissionSource = value; 
            } 
        }
        /// <summary>The source of the light distribution data.</summary>
        [EntityAttribute]
        public Types.IfcLightDistributionDataSourceSelect LightDistributionDataSource 
        { 
            get 
            {
                return lightDistributionDataSource; 
            } 
            set
            {
                lightDistributionDataSource = value; 
            } 
        }
        #endregion
    }
}
