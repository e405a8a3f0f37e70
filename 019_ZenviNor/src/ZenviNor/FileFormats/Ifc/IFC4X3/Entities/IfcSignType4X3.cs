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
    ///  An IfcSignType is a device, with a one or two sided sign face, which has pictograms, text or arrows on the visible side e.g. on traffic signs on route, on air-fields etc. and above doors in buildings. 
    ///  
    ///  This element is adopted from buildingSMART data dictionary. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSignType4X3 : IfcElementComponentType4X3
    {

        /// <summary>
        /// Nullable so that an omitted value stays distinguishable from any real enum member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a sign element type from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSignTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // Changing this does not update sign occurrences that use the type.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
