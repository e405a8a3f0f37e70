using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>This defines a light source that emits light in all directions from a single point.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightSourcePositional : IfcLightSource
    {
        #region Fields
        private IfcCartesianPoint position;
        private Types.IfcPositiveLengthMeasure radius;
        private Types.IfcReal constantAttenuation;
        private Types.IfcReal distanceAttenuation;
        private Types.IfcReal quadricAttenuation;
        #endregion
        #region Properties
        /// <summary>The position of the light source.</summary>
        [EntityAttribute]
        public IfcCartesianPoint Position 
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
        /// <summary>The maximum distance from the light source for a surface still to be illuminated.</summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure Radius 
        { 
            get 
            {
                return radius; 
            } 
            set
            {
                radius = value; 
            } 
        }
        /// <summary>Constant term of the distance attenuation function.</summary>
        [EntityAttribute]
        public Types.IfcReal ConstantAttenuation 
        { 
            get 
            {
                return constantAttenuation; 
            } 
            set
            {
                constantAttenuation = value; 
            } 
        }
        /// <summary>Scalar to be used for distance attenuation function.</summary>
        [EntityAttribute]
        public Types.IfcReal DistanceAttenuation 
        { 
            get 
            {
                return distanceAttenuation; 
            } 
            set
            {
                distanceAttenuation = value; 
            } 
        }
        /// <summary>Quadratic term of the distance attenuation function.</summary>
        [EntityAttribute]
        public Types.IfcReal QuadricAttenuation 
        { 
            get 
            {
                return quadricAttenuation; 
            } 
            set
            {
                quadricAttenuation = value; 
            } 
        }
        #endregion
    }
}
