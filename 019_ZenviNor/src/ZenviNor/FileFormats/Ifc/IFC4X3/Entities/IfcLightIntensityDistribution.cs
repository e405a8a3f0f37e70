using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>Lighting distribution (a.k.a. luminous intensity distribution) describes luminous intensity emitted by a light source as 2-dimensional function of θ and φ.
    //All light distribution data shall use the same IfcLightDistributionCurveEnum.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcLightIntensityDistribution : IfcEntityBase
    {
        #region Fields
        private Types.IfcLightDistributionCurveEnum? lightDistributionCurve;
        private IfcCollection<IfcLightDistributionData> distributionData;
        #endregion
        #region Properties
        [EntityAttribute]
        public Types.IfcLightDistributionCurveEnum? LightDistributionCurve 
        { 
            get 
            {
                return lightDistributionCurve; 
            } 
            set
            {
                lightDistributionCurve = value; 
            } 
        }
        /// <summary>List of data sets defined by a set of light distribution for each main plane angle.</summary>
        [EntityAttribute]
        [CollectionItemAttribute(ItemType = typeof(IfcLightDistributionData))]
        public IfcCollection<IfcLightDistributionData> DistributionData 
        { 
            get 
            {
                return distributionData; 
            } 
            set
            {
                distributionData = value; 
            } 
        }
        #endregion
    }
}
