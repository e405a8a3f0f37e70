using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines RibPlateProfileProperties  - definition from IFC2x3 schema:
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRibPlateProfileProperties : IfcProfileProperties
    {
        #region Private Fields

        private IfcPositiveLengthMeasure __Thickness;
        private IfcPositiveLengthMeasure __RibHeight;
        private IfcPositiveLengthMeasure __RibWidth;
        private IfcPositiveLengthMeasure __RibSpacing;
        private IfcRibPlateDirectionEnum? __Direction;
        
        #endregion

        #region Public Properties

        private IfcPositiveLengthMeasure attr_Thickness
        {
            get
            {
                return this.__Thickness;
            }
            set
            {
                this.__Thickness = value;
            }
        }
        
        /// <summary>
        /// 
        /// A value set  representing the profile thickness of the rib plate measured in world coordinate system of the model. The attribute Thickness is only
        /// then assigned if the assigned profile is a (non-parametric) arbitrary profile. In the situation, where
        /// the profile of the rib plate is defined by a parametric profile (or a composite profile that contained
        /// a parametric profile), the thickness of the rib plate shall be given by the ProfileThickness attribute
        /// of the assigned profile.
        /// 
        /// 
        /// HISTORY: New entity in IFC Release 2.0.
        /// 
        /// Definition from IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure Thickness
        {
            get
            {
                return attr_Thickness;
            }
            set
            {
                attr_Thickness = value;
            }
        }
        
        private IfcPositiveLengthMeasure attr_RibHeight
        {
            get
            {
                return this.__RibHeight;
            }
            set
            {
                this.__RibHeight = value;
            }
        }
        
        /// <summary>
        /// 
        /// A length measure representing the height of the rib plate measured in world coordinate system of the model. 
        /// If a non-constant rib plate profile has been defined, the Rib height shall be always re-assigned to the maximal outer dimension of the assigned rib plate profile.
        /// 
        /// HISTORY: New entity in IFC Release 2.0.
        /// 
        /// Definition from IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure RibHeight
        {
            get
            {
                return attr_RibHeight;
            }
            set
            {
                attr_RibHeight = value;
            }
        }
        
        private IfcPositiveLengthMeasure attr_RibWidth
        {
            get
            {
                return this.__RibWidth;
            }
            set
            {
                this.__RibWidth = value;
            }
        }
        
        /// <summary>
        /// 
        /// A length measure representing the width of the rib plate measured in world coordinate system of the model. 
        /// If a non-constant rib plate profile has been defined, the rib width shall be always re-assigned to the maximal outer dimension of the assigned rib plate profile. 
        /// The rib width defines the outstanding width of a rib.
        /// 
        /// HISTORY: New entity in IFC Release 2.0.
        /// 
        /// Definition from IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure RibWidth
        {
            get
            {
                return attr_RibWidth;
            }
            set
            {
                attr_RibWidth = value;
            }
        }
        
        private IfcPositiveLengthMeasure attr_RibSpacing
        {
            get
            {
                return this.__RibSpacing;
            }
            set
            {
                this.__RibSpacing = value;
            }
        }
        
        /// <summary>
        /// 
        /// A length measure representing the spacing of the ribs of the rib plate, measured center to center in world coordinate system of the model. The attribute RibSpacing is only then assigned if the assigned profile a parameterized profile (ProfileType = AREA). 
        /// In the situation, where the profile of the rib plate is defined by an arbitrary profile, the rib
        /// spacing shall not be assigned, as the repetition of the rib shall be already explicitly given in
        /// the geometry of the arbitrary profile.
        /// 
        /// HISTORY: New entity in IFC Release 2.0.
        /// 
        /// Definition from IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure RibSpacing
        {
            get
            {
                return attr_RibSpacing;
            }
            set
            {
                attr_RibSpacing = value;
            }
        }
        
        private IfcRibPlateDirectionEnum? attr_Direction
        {
            get
            {
                return this.__Direction;
            }
            set
            {
                this.__Direction = value;
            }
        }
        
        /// <summary>
        /// 
        /// Defines the direction of the ribs of the rib plate.
        /// 
        /// HISTORY: New entity in IFC Release 2.0.
        /// 
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcRibPlateDirectionEnum? Direction
        {
            get
            {
                return attr_Direction;
            }
            set
            {
                attr_Direction = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
