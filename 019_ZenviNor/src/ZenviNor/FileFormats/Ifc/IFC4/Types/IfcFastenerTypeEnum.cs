using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFastenerTypeEnum
    {
        GLUE ,
        MORTAR ,
        WELD ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFastenerTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
