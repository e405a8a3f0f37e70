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
    ///  A sign is a device, with a one or two sided sign face, which has pictograms, text or arrows on the visible side e.g. on traffic signs on route, on air-fields etc. and above doors in buildings. 
    ///  
    ///  NOTE From IFC2x2 onwards IfcSign specializes 
    ///  
    ///  IfcElementComponent. In early releases it was a subtype of IfcFlowTerminal, . 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSign4X3 : IfcElementComponent4X3
    {

        /// <summary>
        /// Nullable so that an unset predefined type reads as null rather than as the first enum
        /// member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a sign element from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // Stored without any check against the type object's own predefined type.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
