using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorTypeOperationEnum
    {
        SINGLE_SWING_LEFT ,
        SINGLE_SWING_RIGHT ,
        DOUBLE_DOOR_SINGLE_SWING ,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT ,
        DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT ,
        DOUBLE_SWING_LEFT ,
        DOUBLE_SWING_RIGHT ,
        DOUBLE_DOOR_DOUBLE_SWING ,
        SLIDING_TO_LEFT ,
        SLIDING_TO_RIGHT ,
        DOUBLE_DOOR_SLIDING ,
        FOLDING_TO_LEFT ,
        FOLDING_TO_RIGHT ,
        DOUBLE_DOOR_FOLDING ,
        REVOLVING ,
        ROLLINGUP ,
        SWING_FIXED_LEFT ,
        SWING_FIXED_RIGHT ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDoorTypeOperationEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
