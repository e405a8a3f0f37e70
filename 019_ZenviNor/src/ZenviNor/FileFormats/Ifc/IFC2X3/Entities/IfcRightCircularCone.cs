using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines RightCircularCone  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRightCircularCone : IfcCsgPrimitive3D, IIfcRightCircularConeClass
    {
        #region Private Fields

        private IfcPositiveLengthMeasure __Height;
        private IfcPositiveLengthMeasure __BottomRadius;
        
        #endregion

        #region Public Properties

        private IfcPositiveLengthMeasure attr_Height
        {
            get
            {
                return this.__Height;
            }
            set
            {
                this.__Height = value;
            }
        }
        
        /// <summary>
        /// 
        /// Defines the height of the cone. It is defined along the positive local Z axis of the cone and extends in this direction from the base plane of the placement coordinate system.
        /// 
        /// HISTORY: New entity in IFC Release 1.0
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure Height
        {
            get
            {
                return attr_Height;
            }
            set
            {
                attr_Height = value;
            }
        }
        
        private IfcPositiveLengthMeasure attr_BottomRadius
        {
            get
            {
                return this.__BottomRadius;
            }
            set
            {
                this.__BottomRadius = value;
            }
        }
        
        /// <summary>
        /// 
        /// Defines the placement radius of the bottom of the cone.
        /// HISTORY: New entity in IFC Release 1.0
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure BottomRadius
        {
            get
            {
                return attr_BottomRadius;
            }
            set
            {
                attr_BottomRadius = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        double IIfcRightCircularConeClass.GetBottomRadius()
        {
            return BottomRadius.Value.Value;
        }

        double IIfcRightCircularConeClass.GetHeight()
        {
            return Height.Value.Value;
        }

        #endregion
    }
}
