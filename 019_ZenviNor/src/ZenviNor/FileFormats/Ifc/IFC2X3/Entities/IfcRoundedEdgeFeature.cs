using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines RoundedEdgeFeature  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoundedEdgeFeature : IfcEdgeFeature
    {
        #region Private Fields

        private IfcPositiveLengthMeasure __Radius;
        
        #endregion

        #region Public Properties

        private IfcPositiveLengthMeasure attr_Radius
        {
            get
            {
                return this.__Radius;
            }
            set
            {
                this.__Radius = value;
            }
        }
        
        /// <summary>
        /// 
        /// The Radius is defined as the radius of the torus that is used to create the rounding. 
        /// 
        /// HISTORY: New entity in IFC Release 1.5.1
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure Radius
        {
            get
            {
                return attr_Radius;
            }
            set
            {
                attr_Radius = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
