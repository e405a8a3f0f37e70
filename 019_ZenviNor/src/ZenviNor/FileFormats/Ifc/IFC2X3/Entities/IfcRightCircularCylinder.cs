using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines RightCircularCylinder  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRightCircularCylinder : IfcCsgPrimitive3D, IIfcRightCircularCylinderClass
    {
        #region Private Fields

        private IfcPositiveLengthMeasure __Height;
        private IfcPositiveLengthMeasure __Radius;
        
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
        /// Defines the height of the cylinder. It is defined along the positive local Z axis of the cylinder and extends in this direction from the base plane of the placement coordinate system.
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
        /// Defines the placement radius of the base circle of the cylinder.
        /// HISTORY: New entity in IFC Release 1.0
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

        double IIfcRightCircularCylinderClass.GetRadius()
        {
            return Radius.Value.Value;
        }

        double IIfcRightCircularCylinderClass.GetHeight()
        {
            return Height.Value.Value;
        }

        #endregion
    }
}
