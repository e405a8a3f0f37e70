namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDoorTypeOperationEnum4X3
    {
        DOUBLE_DOOR_DOUBLE_SWING = 0,
        DOUBLE_DOOR_FOLDING = 1,
        DOUBLE_DOOR_LIFTING_VERTICAL = 2,
        DOUBLE_DOOR_SINGLE_SWING = 3,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT = 4,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT = 5,
        DOUBLE_DOOR_SLIDING = 6,
        DOUBLE_SWING_LEFT = 7,
        DOUBLE_SWING_RIGHT = 8,
        FOLDING_TO_LEFT = 9,
        FOLDING_TO_RIGHT = 10,
        LIFTING_HORIZONTAL = 11,
        LIFTING_VERTICAL_LEFT = 12,
        LIFTING_VERTICAL_RIGHT = 13,
        REVOLVING = 14,
        REVOLVING_VERTICAL = 15,
        ROLLINGUP = 16,
        SINGLE_SWING_LEFT = 17,
        SINGLE_SWING_RIGHT = 18,
        SLIDING_TO_LEFT = 19,
        SLIDING_TO_RIGHT = 20,
        SWING_FIXED_LEFT = 21,
        SWING_FIXED_RIGHT = 22,
        USERDEFINED = 23,
        NOTDEFINED = 24,
    }

}
