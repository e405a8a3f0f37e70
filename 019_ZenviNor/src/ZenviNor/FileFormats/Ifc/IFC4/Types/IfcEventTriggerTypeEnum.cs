using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEventTriggerTypeEnum
    {
        EVENTRULE ,
        EVENTMESSAGE ,
        EVENTTIME ,
        EVENTCOMPLEX ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcEventTriggerTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
