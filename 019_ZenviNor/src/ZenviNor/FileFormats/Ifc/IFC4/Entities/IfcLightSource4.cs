using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    #region Entities
    /// <summary>
    /// The IfcLightSource is the entity describing the light propagation.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcLightSource4 : IfcGeometricRepresentationItem4
    {
        /// <summary>
        /// The optional textual name that may be assigned to an individual light source.
        /// </summary>
        private IfcLabel4 name;
        /// <summary>
        /// The optional name of the individual light source.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        /// Colour as defined for the light source.
        /// </summary>
        private IfcColourRgb4 lightColour;
        /// <summary>
        /// Colour as defined for the light source.
        /// </summary>
        [EntityAttribute]
        public IfcColourRgb4 LightColour
        {
            get
            {
                return this.lightColour;
            }
            set
            {
                this.lightColour = value;
            }
        }
        /// <summary>
        /// Contribution of the light source to the overall illumination of an area lighted by this source.
        /// </summary>
        private IfcNormalisedRatioMeasure4 ambientIntensity;
        /// <summary>
        /// Contribution of the light source to the overall illumination of an area lighted by this source.
        /// </summary>
        [EntityAttribute]
        public IfcNormalisedRatioMeasure4 AmbientIntensity
        {
            get
            {
                return this.ambientIntensity;
            }
            set
            {
                this.ambientIntensity = value;
            }
        }
        /// <summary>
        /// Relative intensity of the source as defined against  the overall possible intensity of a light source.
        /// </summary>
        private IfcNormalisedRatioMeasure4 intensity;
        /// <summary>
        /// Relative intensity of the source as defined against  the overall possible intensity of a light source.
        /// </summary>
        [EntityAttribute]
        public IfcNormalisedRatioMeasure4 Intensity
        {
            get
            {
                return this.intensity;
            }
            set
            {
                this.intensity = value;
            }
        }
    }
    /// <summary>
    /// The IfcLightSourceDirectional is the analytical light source, which is specified by its direction only. It is assumed that its light rays are parallel and of infinite distance.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLightSourceDirectional4 : IfcLightSource4
    {
        /// <summary>
        /// Direction of light directional light source.
        /// </summary>
        private IfcDirection4 orientation;
        /// <summary>
        /// Direction of light directional light source.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }
    }
    /// <summary>
    /// The IfcLightSourceGoniometric is a light source with a position and an orientation in 3D space and a luminous intensity distribution given by a photometric web.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLightSourceGoniometric4 : IfcLightSource4
    {
        /// <summary>
        /// Placement of the light source including the orientation against the horizontal plane with the Z axis normal to the horizontal plane and the X axis giving the main direction of the photometric web.
        /// </summary>
        private IfcAxis2Placement3D4 position;
        /// <summary>
        /// Placement of the light source including the orientation against the horizontal plane with the Z axis normal to the horizontal plane and the X axis giving the main direction of the photometric web.
        /// </summary>
        [EntityAttribute]
        public IfcAxis2Placement3D4 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }
        /// <summary>
        /// Colour if the light emitted by the light source.
        /// </summary>
        private IfcColourRgb4 colourAppearance;
        /// <summary>
        /// Colour if the light emitted by the light source.
        /// </summary>
        [EntityAttribute]
        public IfcColourRgb4 ColourAppearance
        {
            get
            {
                return this.colourAppearance;
            }
            set
            {
                this.colourAppearance = value;
            }
        }
        /// <summary>
        /// Colour temperature in Kelvin basis.
        /// </summary>
        private IfcThermodynamicTemperatureMeasure4 colourTemperature;
        /// <summary>
        /// Colour temperature in Kelvin basis.
        /// </summary>
        [EntityAttribute]
        public IfcThermodynamicTemperatureMeasure4 ColourTemperature
        {
            get
            {
                return this.colourTemperature;
            }
            set
            {
                this.colourTemperature = value;
            }
        }
        /// <summary>
        /// Integral of the radiant flux of a source weighted by the spectral luminous efficiency function for photopic vision. The unit is lumen (lm).
        /// </summary>
        private IfcLuminousFluxMeasure4 luminousFlux;
        /// <summary>
        /// Integral of the radiant flux of a source weighted by the spectral luminous efficiency function for photopic vision. The unit is lumen (lm).
        /// </summary>
        [EntityAttribute]
        public IfcLuminousFluxMeasure4 LuminousFlux
        {
            get
            {
                return this.luminousFlux;
            }
            set
            {
                this.luminousFlux = value;
            }
        }
        /// <summary>
        /// Source type of the luminary.
        /// </summary>
        private IfcLightEmissionSourceEnum4? lightEmissionSource;
        /// <summary>
        /// Source type of the luminary.
        /// </summary>
        [EntityAttribute]
        public IfcLightEmissionSourceEnum4? LightEmissionSource
        {
            get
            {
                return this.lightEmissionSource;
            }
            set
            {
                this.lightEmissionSource = value;
            }
        }
        /// <summary>
        /// Reference information for photometric and intensity data.
        /// </summary>
        private IfcLightDistributionDataSourceSelect4 lightDistributionDataSource;
        /// <summary>
        /// Reference information for photometric and intensity data.
        /// </summary>
        [EntityAttribute]
        public IfcLightDistributionDataSourceSelect4 LightDistributionDataSource
        {
            get
            {
                return this.lightDistributionDataSource;
            }
            set
            {
                this.lightDistributionDataSource = value;
            }
        }
    }
    /// <summary>
    /// The IfcLightSourcePositional is the analytical positional light source, which is specified by its position in space and might use attenuation factors.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLightSourcePositional4 : IfcLightSource4
    {
        /// <summary>
        /// Position of the point light source.
        /// </summary>
        private IfcCartesianPoint4 position;
        /// <summary>
        /// Position of the point light source.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint4 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }
        /// <summary>
        /// Object radius for radiosity calculation.
        /// </summary>
        private IfcPositiveLengthMeasure4 radius;
        /// <summary>
        /// Object radius for radiosity calculation.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                this.radius = value;
            }
        }
        /// <summary>
        /// Constant attenuation factor.
        /// </summary>
        private IfcReal4 constantAttenuation;
        /// <summary>
        /// Constant attenuation factor.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 ConstantAttenuation
        {
            get
            {
                return this.constantAttenuation;
            }
            set
            {
                this.constantAttenuation = value;
            }
        }
        /// <summary>
        /// Linear attenuation factor.
        /// </summary>
        private IfcReal4 distanceAttenuation;
        /// <summary>
        /// Linear attenuation factor.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 DistanceAttenuation
        {
            get
            {
                return this.distanceAttenuation;
            }
            set
            {
                this.distanceAttenuation = value;
            }
        }
        /// <summary>
        /// Quadric attenuation factor.
        /// </summary>
        private IfcReal4 quadricAttenuation;
        /// <summary>
        /// Quadric attenuation factor.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 QuadricAttenuation
        {
            get
            {
                return this.quadricAttenuation;
            }
            set
            {
                this.quadricAttenuation = value;
            }
        }
    }
    /// <summary>
    /// The IfcLightSourceSpot is the analytical spot light source, which is specified by its position and the direction of its light cone.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLightSourceSpot4 : IfcLightSourcePositional4
    {
        /// <summary>
        /// Orientation direction of the spot light.
        /// </summary>
        private IfcDirection4 orientation;
        /// <summary>
        /// Orientation direction of the spot light.
        /// </summary>
        [EntityAttribute]
        public IfcDirection4 Orientation
        {
            get
            {
                return this.orientation;
            }
            set
            {
                this.orientation = value;
            }
        }
        /// <summary>
        /// Concentration exponent.
        /// </summary>
        private IfcReal4 concentrationExponent;
        /// <summary>
        /// Concentration exponent.
        /// </summary>
        [EntityAttribute]
        public IfcReal4 ConcentrationExponent
        {
            get
            {
                return this.concentrationExponent;
            }
            set
            {
                this.concentrationExponent = value;
            }
        }
        /// <summary>
        /// Angle beyond which the object is not illuminated by this light.
        /// </summary>
        private IfcPositivePlaneAngleMeasure4 spreadAngle;
        /// <summary>
        /// Angle beyond which the object is not illuminated by this light.
        /// </summary>
        [EntityAttribute]
        public IfcPositivePlaneAngleMeasure4 SpreadAngle
        {
            get
            {
                return this.spreadAngle;
            }
            set
            {
                this.spreadAngle = value;
            }
        }
        /// <summary>
        /// Light cone angle within which brightness does not diminish.
        /// </summary>
        private IfcPositivePlaneAngleMeasure4 beamWidthAngle;
        /// <summary>
        /// Light cone angle within which brightness does not diminish.
        /// </summary>
        [EntityAttribute]
        public IfcPositivePlaneAngleMeasure4 BeamWidthAngle
        {
            get
            {
                return this.beamWidthAngle;
            }
            set
            {
                this.beamWidthAngle = value;
            }
        }
    }
    #endregion Entities
}
