using System;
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
    ///  Shading Device Type comprises upwards horizontal, inclined or vertical structures e.g. blades, next to or outside the insulating glazing layer, that prevents or inhibits excessive solar radiation and glare. a function similar to that of curtains or blinds, 
    ///  
    ///  EXAMPLE A visor, pergola, screen, shelf, brise-soleil or canopy ... 
    ///  The type object defines the type for the occurrence shading device. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcShadingDeviceType4X3 : IfcBuiltElementType4X3
    {

        /// <summary>
        /// Nullable so that an omitted predefined type on the type object stays distinct from any
        /// real enum member.
        /// </summary>
        global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShadingDeviceTypeEnum4X3? predefinedType = null;
        /// <summary>
        ///  Identifies the predefined types of a shading device element type from which the type required may be set. 
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcShadingDeviceTypeEnum4X3? PredefinedType
        {
            get
            {
                return
                    this.predefinedType;
            }
            // Setting this does not touch PredefinedType on occurrences of the type; the two
            // values are stored independently.
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
