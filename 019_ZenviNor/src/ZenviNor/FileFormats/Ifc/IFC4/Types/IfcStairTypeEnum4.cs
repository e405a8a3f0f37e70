using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    /// <summary>
    /// DEFINITION: Streamlined selection of pre-defined object types that includes a user-defined option, used to define
    /// which of the known stair shape variants is taken.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcStairTypeEnum4
    {
        STRAIGHT_RUN_STAIR,
        TWO_STRAIGHT_RUN_STAIR,
        QUARTER_WINDING_STAIR,
        QUARTER_TURN_STAIR,
        HALF_WINDING_STAIR,
        HALF_TURN_STAIR,
        TWO_QUARTER_WINDING_STAIR,
        TWO_QUARTER_TURN_STAIR,
        THREE_QUARTER_WINDING_STAIR,
        THREE_QUARTER_TURN_STAIR,
        SPIRAL_STAIR,
        DOUBLE_RETURN_STAIR,
        CURVED_RUN_STAIR,
        TWO_CURVED_RUN_STAIR,
        USERDEFINED,
        NOTDEFINED
    }
}
