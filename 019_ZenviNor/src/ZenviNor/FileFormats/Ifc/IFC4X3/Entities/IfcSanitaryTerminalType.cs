using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: The type definition IfcSanitaryTerminalType represents a pre-defined type of a Sanitary Terminal that combines all attributes and property sets that are shared by occurrences of the type. The attributes for individual occurrences are specified through the IfcSanitaryTerminal entity.</p>
    /// <p>HISTORY New entity in IFC2x2.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSanitaryTerminalType : IfcFlowTerminalType
    {

        #region Common Members
        #region Attributes
        private IfcSanitaryTerminalTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a sanitary terminal element type from which the type required may be set by
        /// selection.
        /// </summary>
        [zkb]
        public IfcSanitaryTerminalTypeEnum? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
