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
    ///  Shading Device comprises upwards horizontal, inclined or vertical structures e.g. blades, next to or outside the insulating glazing layer, that prevents or inhibits excessive solar radiation and glare. a function similar to that of curtains or blinds, 
    ///  
    ///  EXAMPLE A visor, pergola, screen, shelf, brise-soleil or canopy ... 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShadingDevice4X3 : IfcBuiltElement4X3
    {

        /// <summary>
        /// Nullable so that an absent predefined type stays null rather than falling back to the
        /// first enum member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShadingDeviceTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a shading device element from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShadingDeviceTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // Assigning null clears the predefined type; no check is made against a type object's
            // value.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
