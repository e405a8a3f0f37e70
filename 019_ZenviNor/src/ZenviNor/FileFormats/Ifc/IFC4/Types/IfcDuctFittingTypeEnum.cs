using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDuctFittingTypeEnum
    {
        BEND ,
        CONNECTOR ,
        ENTRY ,
        EXIT ,
        JUNCTION ,
        OBSTRUCTION ,
        TRANSITION ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDuctFittingTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
