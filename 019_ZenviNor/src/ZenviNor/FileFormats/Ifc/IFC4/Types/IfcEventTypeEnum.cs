using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEventTypeEnum
    {
        STARTEVENT ,
        ENDEVENT ,
        INTERMEDIATEEVENT ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcEventTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
