namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDoorStyleOperationEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorStyleOperationEnum
    {
        SINGLE_SWING_LEFT = 0,
        SINGLE_SWING_RIGHT = 1,
        DOUBLE_DOOR_SINGLE_SWING = 2,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT = 3,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT = 4,
        DOUBLE_SWING_LEFT = 5,
        DOUBLE_SWING_RIGHT = 6,
        DOUBLE_DOOR_DOUBLE_SWING = 7,
        SLIDING_TO_LEFT = 8,
        SLIDING_TO_RIGHT = 9,
        DOUBLE_DOOR_SLIDING = 10,
        FOLDING_TO_LEFT = 11,
        FOLDING_TO_RIGHT = 12,
        DOUBLE_DOOR_FOLDING = 13,
        REVOLVING = 14,
        ROLLINGUP = 15,
        USERDEFINED = 16,
        NOTDEFINED = 17,
    }
}
