using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFireSuppressionTerminalTypeEnum
    {
        BREECHINGINLET ,
        FIREHYDRANT ,
        HOSEREEL ,
        SPRINKLER ,
        SPRINKLERDEFLECTOR ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcFireSuppressionTerminalTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
