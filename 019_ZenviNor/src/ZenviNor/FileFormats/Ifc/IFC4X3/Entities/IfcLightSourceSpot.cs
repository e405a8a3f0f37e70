using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>This defines a light source that emits light in one direction from a single point.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourceSpot : IfcLightSourcePositional
    {
        #region Fields
        private IfcDirection orientation;
        private Types.IfcReal concentrationExponent;
        private Types.IfcPositivePlaneAngleMeasure spreadAngle;
        private Types.IfcPositivePlaneAngleMeasure beamWidthAngle;
        #endregion
        #region Properties
        /// <summary>Semantic definition: This defines the direction of this light source.</summary>
        [EntityAttribute]
        public IfcDirection Orientation 
        { 
            get 
            {
                return orientation; 
            } 
            set
            {
                orientation = value; 
            } 
        }
        /// <summary>Semantic definition: In case of the diffuse spot light, the concentration exponent describes form of intensity distribution: Concentration exponent equal to 0 means equally distributed light in cone volume. Concentration exponent equal to 1 means Lambertian intensity distribution according to "Lambert's cosine law", greater value means more concentrated light.</summary>
        [EntityAttribute]
        public Types.IfcReal ConcentrationExponent 
        { 
            get 
            {
                return concentrationExponent; 
            } 
            set
            {
                concentrationExponent = value; 
            } 
        }
        /// <summary>Semantic definition: Spread angle describes angular measure in angular units from the axis of the light beam (attribute Orientation) to limit of the cone volume of the light or may be to the point where intensity of the light has fallen to zero.</summary>
        [EntityAttribute]
        public Types.IfcPositivePlaneAngleMeasure SpreadAngle 
        { 
            get 
            {
                return spreadAngle; 
            } 
            set
            {
                spreadAngle = value; 
            } 
        }
        /// <summary>Semantic definition: angular measure in angular units from the axis of the light beam (attribute Orientation) to the point where intensity of the light has fallen to half its maximum value.</summary>
        [EntityAttribute]
        public Types.IfcPositivePlaneAngleMeasure BeamWidthAngle 
        { 
            get 
            {
                return beamWidthAngle; 
            } 
            set
            {
                beamWidthAngle = value; 
            } 
        }
        #endregion
    }
}
