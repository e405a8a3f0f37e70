using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGridTypeEnum
    {
        RECTANGULAR ,
        RADIAL ,
        TRIANGULAR ,
        IRREGULAR ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcGridTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
