using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLoadGroupTypeEnum
    {
        LOAD_GROUP ,
        LOAD_CASE ,
        LOAD_COMBINATION ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcLoadGroupTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
