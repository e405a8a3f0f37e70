using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorTypeEnum
    {
        DOOR ,
        GATE ,
        TRAPDOOR ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDoorTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
