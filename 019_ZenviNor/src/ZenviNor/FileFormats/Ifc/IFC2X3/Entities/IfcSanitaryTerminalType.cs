using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines SanitaryTerminalType  - definition from IFC2x3 schema:
    /// Sanitary terminal type common attributes shared by occurrences of sanitary terminal
    /// that include:
    /// • use of predefined sanitary terminal types
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSanitaryTerminalType : IfcFlowTerminalType
    {
        #region Private Fields

        private IfcSanitaryTerminalTypeEnum? __PredefinedType;
        
        #endregion

        #region Public Properties

        private IfcSanitaryTerminalTypeEnum? attr_PredefinedType
        {
            get
            {
                return this.__PredefinedType;
            }
            set
            {
                this.__PredefinedType = value;
            }
        }
        
        /// <summary>
        /// 
        /// Identifies the predefined type of sanitary terminal type from which the type
        /// required may be set.
        /// 
        /// 
        /// HISTORY: New enum in IFC Release 2.0
        /// 
        ///     Enumerators
        ///     BATH
        ///     BIDET
        ///     CISTERN
        ///     SHOWER
        ///     SINK
        ///     SANITARYFOUNTAIN
        ///     TOILETPAN
        ///     URINAL
        ///     WASHHANDBASIN
        ///     WCSEAT
        ///     USERDEFINED
        /// </summary>
        [IfcAttribute]
        public IfcSanitaryTerminalTypeEnum? PredefinedType
        {
            get
            {
                return attr_PredefinedType;
            }
            set
            {
                attr_PredefinedType = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
