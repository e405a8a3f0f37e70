using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines Roof  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRoof : IfcBuildingElement
    {
        #region Private Fields

        private IfcRoofTypeEnum? __ShapeType;
        
        #endregion

        #region Public Properties

        private IfcRoofTypeEnum? attr_ShapeType
        {
            get
            {
                return this.__ShapeType;
            }
            set
            {
                this.__ShapeType = value;
            }
        }
        
        /// <summary>
        /// 
        /// Identifies the predefined types of a roof element from which the type required may be set.
        /// 
        /// 
        /// HISTORY: New Enum in IFC2x2
        /// 
        ///     Enumerators
        ///     FLAT_ROOF              (this is the default if no pitch angle is given)
        ///     SHED_ROOF
        ///     GABLE_ROOF
        ///     HIP_ROOF
        ///     HIPPED_GABLE_ROOF
        ///     GAMBREL_ROOF
        ///     MANSARD_ROOF
        ///     BARREL_ROOF
        ///     RAINBOW_ROOF
        ///     BUTTERFLY_ROOF
        ///     PAVILION_ROOF
        ///     DOME_ROOF
        ///     FREEFORM
        /// </summary>
        [IfcAttribute]
        public IfcRoofTypeEnum? ShapeType
        {
            get
            {
                return attr_ShapeType;
            }
            set
            {
                attr_ShapeType = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
