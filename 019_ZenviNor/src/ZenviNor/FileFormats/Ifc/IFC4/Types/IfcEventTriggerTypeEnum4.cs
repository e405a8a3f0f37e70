namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Specifies the type for a trigger object.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcEventTriggerTypeEnum4
{
    EVENTRULE,
    EVENTMESSAGE,
    EVENTTIME,
    EVENTCOMPLEX,
    USERDEFINED,
    NOTDEFINED
}
