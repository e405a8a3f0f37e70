using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public enum IfcStairTypeEnum4X3
    {
        CURVED_RUN_STAIR,
        DOUBLE_RETURN_STAIR,
        HALF_TURN_STAIR,
        HALF_WINDING_STAIR,
        LADDER,
        QUARTER_TURN_STAIR,
        QUARTER_WINDING_STAIR,
        SPIRAL_STAIR,
        STRAIGHT_RUN_STAIR,
        THREE_QUARTER_TURN_STAIR,
        THREE_QUARTER_WINDING_STAIR,
        TWO_CURVED_RUN_STAIR,
        TWO_QUARTER_TURN_STAIR,
        TWO_QUARTER_WINDING_STAIR,
        TWO_STRAIGHT_RUN_STAIR,
        USERDEFINED,
        NOTDEFINED
    }
}
