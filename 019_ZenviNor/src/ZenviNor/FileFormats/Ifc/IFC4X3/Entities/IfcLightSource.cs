using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>Abstract base of all light sources.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcLightSource : IfcGeometricRepresentationItem
    {
        #region Fields
        private Types.IfcLabel name;
        private IfcColourRgb lightColour;
        private Types.IfcNormalisedRatioMeasure ambientIntensity;
        private Types.IfcNormalisedRatioMeasure intensity;
        #endregion
        #region Properties
        /// <summary>The name given to the light source.</summary>
        [EntityAttribute]
        public Types.IfcLabel Name 
        { 
            get 
            {
                return name; 
            } 
            set
            {
                name = value; 
            } 
        }
        /// <summary>The colour of the light emitted.</summary>
        [EntityAttribute]
        public IfcColourRgb LightColour 
        { 
            get 
            {
                return lightColour; 
            } 
            set
            {
                lightColour = value; 
            } 
        }
        /// <summary>The share of the light contributed to the ambient light.</summary>
        [EntityAttribute]
        public Types.IfcNormalisedRatioMeasure AmbientIntensity 
        { 
            get 
            {
                return ambientIntensity; 
            } 
            set
            {
                ambientIntensity = value; 
            } 
        }
        /// <summary>The direct intensity of the light.</summary>
        [EntityAttribute]
        public Types.IfcNormalisedRatioMeasure Intensity 
        { 
            get 
            {
                return intensity; 
            } 
            set
            {
                intensity = value; 
            } 
        }
        #endregion
    }
}
