using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines RoundedRectangleProfileDef  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
    {
        #region Private Fields

        private IfcPositiveLengthMeasure __RoundingRadius;
        
        #endregion

        #region Public Properties

        private IfcPositiveLengthMeasure attr_RoundingRadius
        {
            get
            {
                return this.__RoundingRadius;
            }
            set
            {
                this.__RoundingRadius = value;
            }
        }
        
        /// <summary>
        /// 
        /// The radius which rounds the corners of the rectangle.
        /// 
        /// HISTORY: new entity in IFC Release 1.0
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure RoundingRadius
        {
            get
            {
                return attr_RoundingRadius;
            }
            set
            {
                attr_RoundingRadius = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
