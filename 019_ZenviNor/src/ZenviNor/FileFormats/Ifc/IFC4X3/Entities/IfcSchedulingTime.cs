using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Generalization of time-related information used in scheduling operations.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcSchedulingTime : IfcEntityBase
    {
        #region Inverse
        #endregion

        #region Common Members
        #region Attributes
        private IfcLabel name;
        /// <summary>
        /// Identifier of the time item, using a label as a string.
        /// </summary>
        [zkb]
        public IfcLabel Name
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
        private IfcDataOriginEnum? dataOrigin;
        /// <summary>
        /// Indicates the origin of the time, i.e., actual for completed work or work in progress, or forecast for work not
        /// yet completed. In case of userdefined originating system entry USERDEFINED shall be used to allow for additional
        /// source information in UserDefinedDataOrigin.
        /// </summary>
        [zkb]
        public IfcDataOriginEnum? DataOrigin
        {
            get
            {
                return dataOrigin;
            }
            set
            {
                dataOrigin = value;
            }
        }
        private IfcLabel userDefinedDataOrigin;
        /// <summary>
        /// If more detailed information has been provided for recording the origin of the time, without the ability to
        /// express this information in an enumerated format within Data Origin, use this attribute to provide that information.
        /// </summary>
        [zkb]
        public IfcLabel UserDefinedDataOrigin
        {
            get
            {
                return userDefinedDataOrigin;
            }
            set
            {
                userDefinedDataOrigin = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
