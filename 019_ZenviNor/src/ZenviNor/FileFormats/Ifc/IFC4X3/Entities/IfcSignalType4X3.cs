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
    ///  An IfcSignalType is a signaling appliance used in some BuildingSystems. 
    ///  
    ///  This element is adopted from buildingSMART data dictionary. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSignalType4X3 : IfcFlowTerminalType4X3
    {

        /// <summary>
        /// Nullable so that an unset value reads as null rather than as any real enum member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignalTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a signal element type from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignalTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // Stored independently; signal occurrences keep their own PredefinedType.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
