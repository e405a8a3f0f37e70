using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcJunctionBoxTypeEnum
    {
        DATA ,
        POWER ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcJunctionBoxTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
