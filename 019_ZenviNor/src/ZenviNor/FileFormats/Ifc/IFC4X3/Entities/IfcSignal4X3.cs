using System.Linq;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Measures;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An IfcSignal is signaling appliance used in some BuildingSystems. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSignal4X3 : IfcFlowTerminal4X3
    {

        /// <summary>
        /// Nullable so that an absent predefined type stays null instead of taking a default enum
        /// member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignalTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a signal element from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignalTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // No check is made against the matching type object's value.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
