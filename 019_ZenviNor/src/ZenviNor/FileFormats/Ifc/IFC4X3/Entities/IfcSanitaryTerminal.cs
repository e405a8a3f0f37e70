using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: A sanitary terminal supports human needs related to hygiene and waste elimination.</p>
    /// <p>HISTORY New entity in IFC4.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSanitaryTerminal : IfcFlowTerminal
    {

        #region Common Members
        #region Attributes
        private IfcSanitaryTerminalTypeEnum? predefinedType;
        /// <summary>
        /// Identifies the predefined types of a sanitary terminal element from which the type required may be set by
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
