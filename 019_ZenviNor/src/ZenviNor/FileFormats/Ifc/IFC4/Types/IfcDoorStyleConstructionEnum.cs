using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDoorStyleConstructionEnum
    {
        ALUMINIUM ,
        HIGH_GRADE_STEEL ,
        STEEL ,
        WOOD ,
        ALUMINIUM_WOOD ,
        ALUMINIUM_PLASTIC ,
        PLASTIC ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDoorStyleConstructionEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
